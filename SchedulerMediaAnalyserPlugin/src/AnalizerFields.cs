/*
 * Exposes the audio check outcome of a media element as one read-only extended property.
 * GetProperty reads the stored check through Helper on every call and turns the TestResult into
 * display text, so the value follows whatever DmDetectResult last saved on that element.
 */
using System.Collections.Generic;

using Solrovan;
using Solrovan.ExtProperty;
using Solrovan.Plugins;
using Solrovan.Serialization;

using D3API.Common.Plugin;

using Resources = SchedulerMediaAnalyser.Plugin.Properties.Resources;

namespace SchedulerMediaAnalyser.Plugin
{
    [Extender("MediaElemFields")]
    [DependsFrom(typeof(ElemAnalizerResultTab))]
    public class AnalizerFields : BasePlugin, IExtPropertyProvider
    {
        const string _uid = "ElemAudioAnalizeStatus";

        IEnumerable<IExtPropertyInfo> _properties = null;
        /// <summary>
        /// Built on the first get and cached in _properties; the sequence holds exactly one
        /// descriptor, and its UID is the only one GetProperty answers.
        /// </summary>
        public IEnumerable<IExtPropertyInfo> Properties
        {
            get
            {
                if (_properties == null)
                {
                    // Create needed extended properties of the IMediaElem
                    var _pi = new ExtPropertyInfoImpl()
                    {
                        UID = _uid,
                        UserName = Resources.TestPassed,
                    };

                    _properties = new[] { _pi };
                }
                return _properties;
            }
        }

        public object GetProperty(object target, IExtPropertyInfo prop_info)
        {
            // Any other UID is reported through AssertAndLog and yields null instead of an
            // exception.
            if (prop_info.UID != _uid)
            {
                Solrovan.FentetorException.AssertAndLog("Request of unknown property:"+prop_info.UID);
                return null;
            }

            var media = (IMediaElem)target;
            var helper = new Helper(media);
            var testResult = helper.GetResult();

            string value = null;
            // Failed gives the localized text and Ok gives the enum name "Ok"; Unknown matches no
            // case, so the property reads as null.
            switch (testResult)
            {
                case TestResult.Failed:
                    value = Resources.Failed;
                    break;
                case TestResult.Ok:
                    value = TestResult.Ok.ToString();
                    break;
            }
            return value;
        }

        public void SetProperty(object target, IExtPropertyInfo prop_info, object value)
        {
            throw new System.NotImplementedException();
        }

        public void Load(object target)
        {
        }

        public void SaveInternal(object target, ISerializeOptions opt)
        {
        }

        public void SaveExternal(object target)
        {
        }
    }
}
