// The tests reach the internal parameter parser (Components.ParametersParser).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SolrovanControls.Tests")]
