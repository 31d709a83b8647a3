namespace MatrixConfigurator.Properties {
    /// <summary>
    ///   The strongly-typed resource class of Resources.resx.
    /// </summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("MatrixConfigurator.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string AllreadyExistsErrorFormat {
            get { return ResourceManager.GetString("AllreadyExistsErrorFormat", Culture); }
        }

        internal static string In {
            get { return ResourceManager.GetString("In", Culture); }
        }

        internal static string InvalidIP {
            get { return ResourceManager.GetString("InvalidIP", Culture); }
        }

        internal static string Node {
            get { return ResourceManager.GetString("Node", Culture); }
        }

        internal static string Out {
            get { return ResourceManager.GetString("Out", Culture); }
        }

        internal static string ProhibitedCharacters {
            get { return ResourceManager.GetString("ProhibitedCharacters", Culture); }
        }

        internal static string RangeErrorFormat {
            get { return ResourceManager.GetString("RangeErrorFormat", Culture); }
        }

        internal static string RemoveItemQuestion {
            get { return ResourceManager.GetString("RemoveItemQuestion", Culture); }
        }

        internal static string RemoveItemTitle {
            get { return ResourceManager.GetString("RemoveItemTitle", Culture); }
        }

        internal static string RequiredError {
            get { return ResourceManager.GetString("RequiredError", Culture); }
        }

        internal static string TitleFormat {
            get { return ResourceManager.GetString("TitleFormat", Culture); }
        }

        internal static string ValueShouldGreaterThenZero {
            get { return ResourceManager.GetString("ValueShouldGreaterThenZero", Culture); }
        }

        internal static string VirtualLine {
            get { return ResourceManager.GetString("VirtualLine", Culture); }
        }
    }
}
