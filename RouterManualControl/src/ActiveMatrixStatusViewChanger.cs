using System.Drawing;
using System.Windows.Forms;
using RouterManualControl.Properties;

namespace RouterManualControl
{
    /// <summary>
    /// Shows in a panel's status bar which matrix the panel works with: the main or the reserve
    /// one, or that none is active.
    /// </summary>
    public class ActiveMatrixStatusViewChanger
    {
        private readonly Control owner;

        public ActiveMatrixStatusViewChanger(Control owner)
        {
            this.owner = owner;
        }

        public void ChangeActiveMatrixStatus(ToolStripStatusLabel label, ActiveMatrixType matrixType)
        {
            if (label == null)
                return;

            switch (matrixType)
            {
                case ActiveMatrixType.Main:
                    label.Text = Resources.Base;
                    label.ForeColor = owner.ForeColor;
                    break;
                case ActiveMatrixType.Reserve:
                    label.Text = Resources.Reserve;
                    label.ForeColor = Color.DarkOrange;
                    break;
                default:
                    label.Text = Resources.NoActiveMatrix;
                    label.ForeColor = Color.Red;
                    break;
            }
        }
    }
}
