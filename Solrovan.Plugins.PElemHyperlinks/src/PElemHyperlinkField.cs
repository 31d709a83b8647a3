/*
 * Exposes one read-only extended property on media elements, which yields all of their hyperlinks
 * as a HyperlinkList. Properties announces the property under HyperlinksFieldUID, and GetProperty
 * answers requests for that UID through HyperlinksHelper. SetProperty throws
 * NotSupportedException, and the load and save hooks are empty. The values come from the element's
 * own custom types rather than from data this plugin stores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Solrovan.ExtProperty;
using Solrovan.Plugins.PElemHyperlinks.Resources;
using NetHelpers.Localized;
using Solrovan.Helpers;
using Solrovan;

namespace Solrovan.Plugins.PElemHyperlinks
{
  [LocalizedDescription("Description", typeof(PElemHyperlinkFieldStrings))]
  [ResourceImage("hyperlink", typeof(PElemHyperlinkFieldStrings))]
  [LocalizedHelpURI("url_Help", typeof(PElemHyperlinkFieldStrings))]
  [LocalizedDisplayName("ComponentName", typeof(PElemHyperlinkFieldStrings))]
  [DependsFrom(typeof(ExternalPlugin))]
  [Extender("MediaElemFields")]
  public class PElemHyperlinkField : D3API.Common.Plugin.BasePlugin, IExtPropertyProvider
  {
    public const string HyperlinksFieldUID = "PElemHyperlinkField_Hyperlinks";


    public IEnumerable<IExtPropertyInfo> Properties
    {
      get
      {
        List<D3API.Common.Plugin.ExtPropertyInfoImpl> ret = new List<D3API.Common.Plugin.ExtPropertyInfoImpl>();
        ret.Add(new D3API.Common.Plugin.ExtPropertyInfoImpl
        {
          UID = HyperlinksFieldUID,
          UserName = PElemHyperlinkFieldStrings.HyperlinksFieldUserName,
        });

        return ret;
      }
    }

    public object GetProperty(object target, IExtPropertyInfo prop_info)
    {
      switch (prop_info.UID)
      {
        case HyperlinksFieldUID:
          // The target is cast with as, so a target that is not a media element arrives at
          // GetAllHyperlinks as null.
          return HyperlinksHelper.GetAllHyperlinks(target as IMediaElem);

        default:
          // Unknown UIDs are logged, and null is returned instead of throwing.
          FentetorException.AssertAndLog("Request of unknown property:" + prop_info.UID);
          return null;
      }
    }

    public void SetProperty(object target, IExtPropertyInfo prop_info, object value)
    {
      throw new NotSupportedException();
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
