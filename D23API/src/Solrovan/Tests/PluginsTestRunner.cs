/*
 * Runs a plugin's self-test methods, found by reflection over its public methods. The constructor
 * sorts methods marked TestBegin, TestEnd and TestMethod into lists. It keeps a test method only
 * when forced or when its Default is true, and if no test qualifies, nothing runs, not even begin
 * or end methods. Start invokes the methods in begin, test, end order, logs success for each
 * TestMethod, and on the first failure logs the unwrapped exception and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;

using Solrovan.Sys;

namespace Solrovan.Tests
{
    public class PluginsTestRunner
    {
        private object _plugin;

        public static void Test(object plugin, bool forced = false)
        {
            new PluginsTestRunner(plugin, forced).Start();
        }

        private List<MethodInfo> _testMethods = new List<MethodInfo>();

        private PluginsTestRunner(object plugin, bool forced)
        {
            _plugin = plugin;

            List<MethodInfo> begin_methods = new List<MethodInfo>();
            List<MethodInfo> test_methods = new List<MethodInfo>();
            List<MethodInfo> end_methods = new List<MethodInfo>();

            foreach (MethodInfo item in plugin.GetType().GetMethods())
            {
                // The else-if chain gives TestBegin precedence over TestEnd and TestMethod, so a
                // method with several markers is queued only once.
                if (item.GetCustomAttribute<TestBeginAttribute>() != null)
                {
                    begin_methods.Add(item);
                }
                else if (item.GetCustomAttribute<TestEndAttribute>() != null)
                {
                    end_methods.Add(item);
                }
                else
                {
                    TestMethodAttribute attr = item.GetCustomAttribute<TestMethodAttribute>();
                    if (attr != null)
                    {
                        if (forced || attr.Default)
                        {
                            test_methods.Add(item);
                        }
                    }
                }
            }

            if (test_methods.Count == 0)
            {
                return;
            }

            // Execution order comes from this order: all begin methods, then the tests, then the
            // end methods.
            _testMethods.AddRange(begin_methods);
            _testMethods.AddRange(test_methods);
            _testMethods.AddRange(end_methods);
        }

        private static int _timeout = (int)TimeSpan.FromSeconds(5).TotalMilliseconds;

        private void Start()
        {
            AutoResetEvent test_event = new AutoResetEvent(false);

            foreach (MethodInfo item in _testMethods)
            {
                try
                {
                    // The method is invoked with no arguments, so every queued method must take no
                    // parameters.
                    item.Invoke(_plugin, null);

                    if (item.GetCustomAttribute<TestMethodAttribute>() != null)
                    {
                        string str = string.Format("{0} - {1}", item.Name, _plugin.ToString());
                        DebugLog.DoDbgLog("MAIN", "Self test ok", str, EVT_LOG_TYPE.DL_OK);
                    }
                }
                catch (Exception ex_)
                {
                    Exception ex = ex_;
                    // Reflection wraps the test's own exception in TargetInvocationException, so
                    // the inner exception is logged.
                    if (ex is TargetInvocationException)
                    {
                        ex = ((TargetInvocationException)ex).InnerException;
                    }

                    string error_descr = string.Format("{0} - {1}\n{2}", item.Name, _plugin.ToString(), ex.ToString());
                    DebugLog.DoDbgLog("MAIN", "Self test fail", error_descr, EVT_LOG_TYPE.DL_ERROR);
                    // Rethrows the original exception, so the remaining methods, including the end
                    // methods, do not run.
                    throw;
                }
            }
        }
    }
}
