/*
 * String constants shared across the library, including the DataContract namespace that
 * SharpTreeNodeWithState serializes under.
 */
namespace Solrovan.Practices.Prism.Extender {
    public class Constants {

        public const string DefaultNameSpace = "http://solrovan.ru";
        public const string DisposeProp = "Dispose";
        public const string FinalizeProp = "Finalize"; 
    }
}
