/*
 * Method-only, non-inherited markers that PluginsTestRunner uses to select and order a plugin's
 * self-tests as begin, test and end steps.
 */
using System;

namespace Solrovan.Tests
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public class TestMethodAttribute : Attribute
    {
        public TestMethodAttribute()
        {
            Default = false;
        }

        /// <summary>
        /// Tests marked Default run without the forced flag; the others run only when forced.
        /// </summary>
        public bool Default { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public class TestBeginAttribute : Attribute
    {
        public TestBeginAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public class TestEndAttribute : Attribute
    {
        public TestEndAttribute()
        {
        }
    }
}
