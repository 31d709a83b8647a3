namespace MediaPlanner.Forms
{
    public class AlertForm : System.Windows.Forms.Form { public AlertForm(MediaPlannerControl c) { } }
    public class ArrangeLostPhonogramsForm : System.Windows.Forms.Form { public ArrangeLostPhonogramsForm(IMediaPlannerComponent c, int? n) { } }
    public class InnerPhonogramInputControl : System.Windows.Forms.UserControl { }
}
