#region Using Directives

using Infrastructure.Prism;

#endregion

namespace Intercom.ClientEmulator.Model
{
    /// <summary>
    /// Model is id for jostick on Box812.
    /// </summary>
    public class JostickModel : NotificationObjectEx
    {

        public JostickModel(string id_jostick)
        {
            Id = id_jostick;

            // The short ids "l", "u", "r", "d" and "c" name each direction under the parent
            // joystick's id.
            Left = new JostickButtonModel("l", this);
            Top = new JostickButtonModel("u", this);
            Right = new JostickButtonModel("r", this);
            Bottom = new JostickButtonModel("d", this);
            Center = new JostickButtonModel("c", this);
        }

        #region Properties

        public string Id { get; private set; }

        /// <summary>
        /// Jostick button left side.
        /// </summary>
        public JostickButtonModel Left { get; private set; }

        /// <summary>
        /// Jostick button top side.
        /// </summary>
        public JostickButtonModel Top { get; private set; }

        /// <summary>
        /// Jostick button right side.
        /// </summary>
        public JostickButtonModel Right { get; private set; }

        /// <summary>
        /// Jostick button bottom side.
        /// </summary>
        public JostickButtonModel Bottom { get; private set; }

        /// <summary>
        /// Jostick button center element.
        /// </summary>
        public JostickButtonModel Center { get; private set; }

        #endregion
    }
}
