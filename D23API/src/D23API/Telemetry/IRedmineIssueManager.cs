/*
 * Shows issues for a service URI and culture, given a function that provides an editable settings
 * container.
 */
using System;
using System.Globalization;
using Solrovan;

namespace D23API.Telemetry
{
    public interface IRedmineIssueManager
    {
        void ShowIssues(string service_uri, CultureInfo culture, Func<IValueContainerEditable> settings_node_provider_func);
    }
}
