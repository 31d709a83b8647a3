/*
 * Adds "open hyperlink" entries to the item context menus named in the Extender attributes. The
 * plugin always offers MaxHyperlinkActions actions, one per zero-based hyperlink position. Each
 * action's CanDo asks HyperlinksHelper whether the target element has a non-empty hyperlink at its
 * position. The matching UI command uses that hyperlink text as its label. Do completes the link
 * to an absolute http or https URI and passes it to Process.Start.
 */
using System;
using System.Collections.Generic;

using Solrovan.ExtProperty;
using Solrovan.UICommands;
using Solrovan.Actions;
using Solrovan.Plugins.PElemHyperlinks.Resources;
using Solrovan;

namespace Solrovan.Plugins.PElemHyperlinks
{
  internal class OpenPElemHyperlinkAction : D3API.Common.Action.ActionWithDescription
  {
    public readonly int HyperlinkNumber;
    /// <summary>
    /// The id uses the zero-based number as is, while the title and description show it one-based,
    /// so position 0 appears as 1.
    /// </summary>
    public OpenPElemHyperlinkAction(int hyperlink_number)
      : base("OpenPElemHyperlinkAction_" + hyperlink_number,
             PElemHyperlinkCtxStrings.OpenHyperlinkCmdName + " " + (hyperlink_number + 1),
             PElemHyperlinkCtxStrings.OpenHyperlinkCmdDesc + " " + (hyperlink_number + 1))
    {
      HyperlinkNumber = hyperlink_number;
    }

    public override bool CanDo(object target, object arguments)
    {
      return target != null &&
        target is IMediaElem &&
        !String.IsNullOrEmpty(HyperlinksHelper.GetHyperlinksByIndex((target as IMediaElem), HyperlinkNumber));
    }

    public override void Do(object target, object arguments)
    {
      // Returns silently when the target is not a media element or has no hyperlink at this
      // position.
      if (!CanDo(target, arguments))
        return;

      IMediaElem elem = target as IMediaElem;
      string hyperlink = HyperlinksHelper.GetHyperlinksByIndex(elem, HyperlinkNumber);
      if (!String.IsNullOrEmpty(hyperlink))
      {
        try
        {
          Uri furi = new Uri(hyperlink, UriKind.RelativeOrAbsolute);

          if (!furi.IsAbsoluteUri || String.IsNullOrEmpty(furi.Scheme))
          {
            hyperlink = Uri.UriSchemeHttp + Uri.SchemeDelimiter + hyperlink;
            furi = new Uri(hyperlink, UriKind.Absolute);
          }

          // Any other scheme, such as file or mailto, throws here and lands in the catch below.
          // That catch logs the failure together with the link text.
          if (!String.Equals(furi.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) &&
              !String.Equals(furi.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            throw new UriFormatException(hyperlink);

          System.Diagnostics.Process.Start(furi.AbsoluteUri);
        }
        catch (Exception exc)
        {
          FentetorException.AssertAndLog(PElemHyperlinkCtxStrings.URLNotFoundError + ": " + hyperlink, exc);
        }
      }
    }
  }

  internal class OpenPElemHyperlinkUICommand : D3API.Common.UICommand.UICommand
  {
    public OpenPElemHyperlinkUICommand(OpenPElemHyperlinkAction action, string group)
      : base(group)
    {
      _Action = action;

    }

    private readonly OpenPElemHyperlinkAction _Action;


    public OpenPElemHyperlinkAction Action
    {
      get
      {
        return _Action;
      }
    }


    public override string GetDisplayNameForActionTarget(object target, object arguments)
    {
      if (target != null && target is IMediaElem)
        return HyperlinksHelper.GetHyperlinksByIndex(target as IMediaElem, _Action.HyperlinkNumber);

      return Action.Title;
    }
  }


  [DependsFrom(typeof(PElemHyperlinkField))]
  [Extender("Schedule.ItemContextMenu")]
  [Extender("Mdb.ItemContextMenu")]
  public class PElemHyperlinkCtxMenu : D3API.Common.Plugin.BasePlugin, IUICommandExtender, IActionExtender
  {
    public const int MaxHyperlinkActions = 10;
    public IEnumerable<IAction> GetActionsFor(object any_object)
    {
      List<IAction> tmp_out_list = new List<IAction>();

      // An action is created for every position regardless of the object, and CanDo later hides
      // positions that have no hyperlink.
      for (int index = 0; index < MaxHyperlinkActions; index++)
        tmp_out_list.Add(new OpenPElemHyperlinkAction(index));

      return tmp_out_list;
    }

    public IUICommand GetUICommandForAction(IAction action)
    {
      if (action is OpenPElemHyperlinkAction)
        return new OpenPElemHyperlinkUICommand(action as OpenPElemHyperlinkAction, PElemHyperlinkCtxStrings.HyperlinksMenuName);

      return null;
    }
  }
}
