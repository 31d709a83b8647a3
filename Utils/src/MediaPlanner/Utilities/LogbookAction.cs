/*
 * LogbookAction pairs an Actions value with a checked flag and turns that value into display text.
 * ActionName has no stored text: each read calls GetActionName, which switches on the current
 * action and returns a localized resource string, or the enum name when no case matches. The flag
 * does not affect the name. It matters only to ActionPredicate, which matches another instance
 * when both the action and the flag agree. Its signature fits Predicate<LogbookAction>, so it can
 * be handed to list searches.
 */
using System;
using Utils.Properties;

namespace MediaPlanner.Utilities
{
  /// <summary>
  /// This class is marked serializable, so renaming or retyping its private fields can break data
  /// already stored in serialized form.
  /// </summary>
  [Serializable()]
  public class LogbookAction
  {
    /// <summary>
    /// This is the value GetActionName switches on. The Action property writes it without any
    /// check, so it can hold a value that has no case and falls to the enum-name fallback.
    /// </summary>
    private Actions ActionType;
    /// <summary>
    /// This flag plays no part in the display name. It is one of the two fields ActionPredicate
    /// compares, so toggling it changes which instances an existing instance will match.
    /// </summary>
    private bool ActionChecked;

    /// <summary>
    /// The enable value becomes the initial Checked state.
    /// </summary>
    public LogbookAction(Actions actionType, bool enable)
    {
      // Both fields are copied straight from the arguments and nothing is validated, so any
      // Actions value is accepted here.
      this.ActionType = actionType;
      this.ActionChecked = enable;
    }

    /// <summary>
    /// Setting this changes the text ActionName returns on its next read, because the name is never
    /// cached.
    /// </summary>
    public Actions Action
    {
      get { return this.ActionType; }
      set { this.ActionType = value; }
    }

    /// <summary>
    /// Checked can be changed after construction, unlike a key. Code that finds instances with
    /// ActionPredicate must compare against the current flag, not the one passed to the
    /// constructor.
    /// </summary>
    public bool Checked
    {
      get { return this.ActionChecked; }
      set { this.ActionChecked = value; }
    }

    /// <summary>
    /// This property has no backing field and no setter. Each read runs the whole switch again, so
    /// the text is whatever the resource class supplies at that moment.
    /// </summary>
    public string ActionName
    {
      get { return this.GetActionName(); }
    }

    /// <summary>
    /// This maps each action to its localized resource text. Add a case here whenever a value is
    /// added to Actions, or its name will show up untranslated.
    /// </summary>
    private string GetActionName()
    {
      // Every case returns directly, so there is no fall-through between cases. For example,
      // Actions.CreateBill yields Resource.Str_CreateBill, and an unlisted value reaches default.
      switch (ActionType)
      {
        case (Actions.CustomAction):
          return Utils.Properties.Resource.Str_CustomAction;
        case (Actions.CreateContractor):
          return Utils.Properties.Resource.Str_CreateContractor;
        case (Actions.ChangeContractor):
          return Utils.Properties.Resource.Str_ChangeContractor;
        case (Actions.DeleteContractor):
          return Utils.Properties.Resource.Str_DeleteContractor;
        case (Actions.ChangeContractorProperties):
          return Utils.Properties.Resource.Str_ChangeContractorProperties;
        case (Actions.ChangeManagerOfContractor):
          return Utils.Properties.Resource.Str_ChangeManagerOfContractor;
        case (Actions.ChangeStatus):
          // The generic ChangeStatus, ChangeTariffScale, ChangeCost and ChangeSpotsCount actions
          // deliberately use the media-plan-specific strings.
          return Utils.Properties.Resource.Str_ChangeMediaPlanStatus;
        case (Actions.ChangeTariffScale):
          return Utils.Properties.Resource.Str_ChangeMediaPlanTariffScale;
        case (Actions.ChangeCost):
          return Utils.Properties.Resource.Str_ChangeMediaPlanCost;
        case (Actions.ChangeSpotsCount):
          return Utils.Properties.Resource.Str_ChangeMediaPlanSpotsCount;
        case (Actions.CreateBill):
          return Utils.Properties.Resource.Str_CreateBill;
        case (Actions.ChangeBill):
          return Utils.Properties.Resource.Str_ChangeBill;
        case (Actions.DeleteBill):
          return Utils.Properties.Resource.Str_DeleteBill;
        case (Actions.ChangeBillNumber):
          return Utils.Properties.Resource.Str_ChangeBillNumber;
        case (Actions.ChangeBillDate):
          return Utils.Properties.Resource.Str_ChangeBillDate;
        case (Actions.ChangeBillContractor):
          return Utils.Properties.Resource.Str_ChangeBillContractor;
        case (Actions.ChangeBillPayer):
          return Utils.Properties.Resource.Str_ChangeBillPayer;
        case (Actions.ChangeMediaPlanBill):
          return Utils.Properties.Resource.Str_ChangeMediaPlanBill;
        case (Actions.ChangeBillCost):
          return Utils.Properties.Resource.Str_ChangeBillCost;
        case (Actions.CreatePayment):
          return Utils.Properties.Resource.Str_CreatePayment;
        case (Actions.ChangePayment):
          return Utils.Properties.Resource.Str_ChangePayment;
        case (Actions.DeletePayment):
          return Utils.Properties.Resource.Str_DeletePayment;
        case (Actions.ChangePaymentNumber):
          return Utils.Properties.Resource.Str_ChangePaymentNumber;
        case (Actions.ChangePaymentDate):
          return Utils.Properties.Resource.Str_ChangePaymentDate;
        case (Actions.ChangePaymentCost):
          return Utils.Properties.Resource.Str_ChangePaymentCost;
        case (Actions.ChangePaymentBill):
          return Utils.Properties.Resource.Str_ChangePaymentBill;
        case (Actions.CreateMediaPlan):
          return Utils.Properties.Resource.Str_CreateMediaPlan;
        case (Actions.OpenMediaPlan):
          return Utils.Properties.Resource.Str_OpenMediaPlan;
        case (Actions.CloseMediaPlan):
          return Utils.Properties.Resource.Str_CloseMediaPlan;
        // Resource names do not always mirror the enum names. AddSpot maps to
        // Str_AddSpotToMediaPlan, DeleteMediaplan to Str_DeleteMediaPlan and
        // ChangeDirectInclusionProps to Str_ChangeDirectIncludeProps. When checking an entry, read
        // the case itself rather than searching by name.
        case (Actions.AddSpot):
          return Utils.Properties.Resource.Str_AddSpotToMediaPlan;
        case (Actions.DeleteSpot):
          return Utils.Properties.Resource.Str_DeleteSpotFromMediaPlan;
        case (Actions.DeleteMediaplan):
          return Utils.Properties.Resource.Str_DeleteMediaPlan;
        case (Actions.ChangeSpotStatus):
          return Utils.Properties.Resource.Str_ChangeSpotStatus;
        case (Actions.ChangeSpotLink):
          return Utils.Properties.Resource.Str_ChangeSpotLink;
        case (Actions.ChangeSpotBonusState):
          return Utils.Properties.Resource.Str_ChangeSpotBonusState;
        case (Actions.ChangeSpotDuration):
          return Utils.Properties.Resource.Str_ChangeSpotDuration;
        case (Actions.ChangeSponsoringProps):
          return Utils.Properties.Resource.Str_ChangeSponsoringProps;
        case (Actions.ChangeDirectInclusionProps):
          return Utils.Properties.Resource.Str_ChangeDirectIncludeProps;
        case (Actions.SpotsReplaced):
          return Utils.Properties.Resource.Str_SpotsReplaced;
        case (Actions.ChangeDiscount):
          return Utils.Properties.Resource.Str_ChangeDiscount;        
        case (Actions.MoveSpot):
          return Utils.Properties.Resource.Str_MoveSpot;
        case (Actions.MakeVersion):
          return Utils.Properties.Resource.Str_MakeVersion;
        case (Actions.DeleteVersion):
          return Utils.Properties.Resource.Str_DeleteVersion;
        case (Actions.CopyMediaPlan):
          return Utils.Properties.Resource.Str_CopyMediaPlan;
        case (Actions.MoveMediaPlan):
          return Utils.Properties.Resource.Str_MoveMediaPlan;
        case (Actions.TransformMediaPlan):
          return Utils.Properties.Resource.Str_TransformMediaPlan;
        case (Actions.ExtractScheduleFromMediaPlan):
          return Utils.Properties.Resource.Str_ExtractScheduleFromMediaPlan;
        case (Actions.EditSchedulesInMediaplan):
          return Utils.Properties.Resource.Str_EditSchedulesInMediaplan;
        case (Actions.LoginUser):
          return Utils.Properties.Resource.Str_LoginUser;
        case (Actions.ChangeLoggedUser):
          return Utils.Properties.Resource.Str_ChangeLoggedUser;        
        case (Actions.ChangeSpotAttributes):
          return Utils.Properties.Resource.Str_ChangeSpotAttributes;
        case (Actions.OpenAdvertising):
          return Utils.Properties.Resource.Str_OpenAdvertising;
        case (Actions.SaveAdvertising):
          return Utils.Properties.Resource.Str_SaveAdvertising;
        case (Actions.CloseAdvertising):
          return Utils.Properties.Resource.Str_CloseAdvertising;
        case (Actions.OpenDays):
          return Utils.Properties.Resource.Str_OpenDays;
        case (Actions.CloseDays):
          return Utils.Properties.Resource.Str_CloseDays;
        case (Actions.ReleaseCheck):
          return Utils.Properties.Resource.Str_ReleaseCheck;
        case (Actions.RelocatingSpots):
          return Utils.Properties.Resource.Str_RelocatingSpots;
        case (Actions.DebugMessage):
          return Utils.Properties.Resource.Str_DebugMessage;
        case (Actions.EditTariffScale):
          return Utils.Properties.Resource.Str_EditTariffScale;
        case (Actions.Settings):
          return Utils.Properties.Resource.Str_Settings;
        // Any action without a case falls back to the raw enum name rather than failing. The
        // returned text is never null from this branch.
        default:
          // For a defined member without a case, this gives the member name as written in the
          // enum. For an integer cast to Actions that names no member, Enum.ToString gives the
          // number as text, such as "999".
          return ActionType.ToString();
      }
    }

    /// <summary>
    /// Both the action and the Checked flag must match. The same action with a different flag does
    /// not match.
    /// </summary>
    public bool ActionPredicate(LogbookAction action)
    {
      // The argument is dereferenced without a check, so passing null throws a
      // NullReferenceException. This is a separate method, not an Equals override, so collection
      // lookups such as Contains or Remove will not use this matching rule.
      return action.Action == this.Action && action.Checked == this.Checked;
    }
  }
}
