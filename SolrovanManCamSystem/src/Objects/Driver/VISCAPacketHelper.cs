/*
 * Builds outgoing VISCA camera-control byte sequences without keeping any state between calls.
 * Each public Prepare method creates a new VISCAPacket, calls InitPacket, then appends bytes
 * through AppendByte: two header bytes, a code, and any arguments. AppendByte writes at Length and
 * then advances it. Builders that set a number split it into four-bit digits, one per byte, while
 * the Get builders send the matching inquiry with no arguments. Command records the code the
 * builder chose for the packet, most often the code byte it sent.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// Every member that builds packets is static, so the public constructor yields an instance
    /// with nothing to do.
    /// </summary>
    public class VISCAPacketHelper
    {
        public VISCAPacketHelper()
        {
        }

        /// <summary>
        /// Sets Length to 1, so the first AppendByte writes at index 1. No method here writes index
        /// 0, so that slot keeps whatever the new packet held. Every builder except
        /// PrepareCameraInfoPacket calls this before appending.
        /// </summary>
        static void InitPacket(VISCAPacket packet)
        {
            packet.Length = 1;
        }

        public static void AppendByte(VISCAPacket packet, byte item)
        {

            // Length is both the count of slots used and the next free index. After InitPacket,
            // bytes land at indexes 1, 2, 3 and so on, in call order, so reordering AppendByte
            // calls reorders the wire bytes.
            packet.Bytes[packet.Length] = item;
            packet.Length = packet.Length + 1;

        }

        public static VISCAPacket PreparePowerPacket(State power)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_POWER;

            // In VISCA, 0x01 marks a command and 0x04 selects the camera category. The next byte
            // is the command code and anything after it is argument data.
            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_POWER);
            // Only State.On sends 0x01; every other State value sends 0x00.
            AppendByte(packet, ((power == State.On) ? (byte)0x01 : (byte)0x00));

            return packet;
        }

        public static VISCAPacket PrepareGetPowerPacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_POWER;

            InitPacket(packet);
            // 0x09 turns this into an inquiry rather than a command. The category and code are the
            // same as in PreparePowerPacket, and there is no argument byte.
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_POWER);


            return packet;
        }

        public static VISCAPacket PrepareCameraInfoPacket()
        {

            // Skips InitPacket, so appending starts at the Length a new VISCAPacket begins with,
            // and Command keeps its constructed value.
            VISCAPacket packet = new VISCAPacket();

            AppendByte(packet, 0x09);
            AppendByte(packet, 0x00);
            AppendByte(packet, 0x02);
            // Ends with 0xFF, a byte that none of the other builders here append.
            AppendByte(packet, 0xFF);


            return packet;
        }

        public static VISCAPacket PrepareMovePacket(
            CameraMoveType move_type,
            int pan_speed,
            int tilt_speed
        )
        {

            VISCAPacket packet = new VISCAPacket();
            InitPacket(packet);
            AppendByte(packet, 0x01);
            // 0x06 is the pan-tilt category, used for every move type including Home.
            AppendByte(packet, 0x06);


            // Home returns early with only its code after the category, sending no speeds and no
            // direction bytes.
            if (move_type == CameraMoveType.Home)
            {
                packet.Command = VISCA_COMMANDS.VISCA_PT_HOME;
                AppendByte(packet, VISCA_COMMANDS.VISCA_PT_HOME);
                return packet;
            }

            // Command is set to the drive code here and overwritten by each direction case below.
            // A move type that no case handles keeps the drive code and sends only the two speeds.
            packet.Command = VISCA_COMMANDS.VISCA_PT_DRIVE;
            AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE);
            // Both speeds are cast to byte without a range check, so 300 is sent as 44 (300 −
            // 256).
            AppendByte(packet, (byte)pan_speed);
            AppendByte(packet, (byte)tilt_speed);

            switch (move_type)
            {

                // Each direction sends a horizontal byte followed by a vertical byte. The axis
                // that should not move gets its stop code, so Up is horizontal-stop then
                // vertical-up.
                case CameraMoveType.Up:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE_HORIZ_STOP);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE_VERT_UP);
                    packet.Command = VISCA_COMMANDS.VISCA_PT_DRIVE_VERT_UP;
                    break;

                case CameraMoveType.Down:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE_HORIZ_STOP);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE_VERT_DOWN);
                    packet.Command = VISCA_COMMANDS.VISCA_PT_DRIVE_VERT_DOWN;
                    break;

                case CameraMoveType.Left:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE_HORIZ_LEFT);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE_VERT_STOP);
                    packet.Command = VISCA_COMMANDS.VISCA_PT_DRIVE_HORIZ_LEFT;
                    break;

                case CameraMoveType.Right:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE_HORIZ_RIGHT);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE_VERT_STOP);
                    packet.Command = VISCA_COMMANDS.VISCA_PT_DRIVE_HORIZ_RIGHT;
                    break;

                // The speed bytes are still sent for Stop, followed by both stop codes, and
                // Command takes the horizontal stop code.
                case CameraMoveType.Stop:
                    packet.Command = VISCA_COMMANDS.VISCA_PT_DRIVE_HORIZ_STOP;
                    AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE_HORIZ_STOP);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_PT_DRIVE_VERT_STOP);
                    break;
            }


            return packet;
        }

        public static VISCAPacket PrepareSetPanTiltPacket(
            int pan_speed,
            int tilt_speed,
            int pan_position,
            int tilt_position
        )
        {

            // The cast to uint keeps the bit pattern. For example, -1 becomes 0xFFFFFFFF and is
            // sent as four 0x0F digits, which is the low 16 bits in two's complement.
            uint uiPanPosition = (uint)pan_position; 
            uint uiTiltPosition = (uint)tilt_position;

            VISCAPacket packet = new VISCAPacket();

            packet.Command = VISCA_COMMANDS.VISCA_PT_ABSOLUTE_POSITION;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x06);
            AppendByte(packet, VISCA_COMMANDS.VISCA_PT_ABSOLUTE_POSITION);
            AppendByte(packet, (byte)pan_speed);
            AppendByte(packet, (byte)tilt_speed);
            // Each position goes out as four bytes, each holding one four-bit digit, most
            // significant first. For example, 0x1234 sends 0x01 0x02 0x03 0x04. Bits above the low
            // 16 are dropped, so 0x11234 sends the same four bytes.
            AppendByte(packet, (byte)((uiPanPosition & 0xF000) >> 12));
            AppendByte(packet, (byte)((uiPanPosition & 0x0F00) >> 8));
            AppendByte(packet, (byte)((uiPanPosition & 0x00F0) >> 4));
            AppendByte(packet, (byte)(uiPanPosition & 0x000F));
            AppendByte(packet, (byte)((uiTiltPosition & 0xF000) >> 12));
            AppendByte(packet, (byte)((uiTiltPosition & 0x0F00) >> 8));
            AppendByte(packet, (byte)((uiTiltPosition & 0x00F0) >> 4));
            AppendByte(packet, (byte)(uiTiltPosition & 0x000F));
            

            return packet;
        }
        
        public static VISCAPacket PrepareGetPanTiltPacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_PT_POSITION_INQ;

            InitPacket(packet);
            // Pan-tilt inquiry with no speed or position arguments; its reply format is not
            // handled here.
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x06);
            AppendByte(packet, VISCA_COMMANDS.VISCA_PT_POSITION_INQ);


            return packet;
        }

        /// <summary>
        /// Sends the max-speed inquiry code, and Command holds the same max-speed inquiry code.
        /// </summary>
        public static VISCAPacket PrepareGetPanTiltMaxSpeedPacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_PT_MAXSPEED_INQ;

            InitPacket(packet);
            AppendByte(packet, 0x09);
            // Same 0x09 0x06 header as PrepareGetPanTiltPacket; only the code byte differs.
            AppendByte(packet, 0x06);
            AppendByte(packet, VISCA_COMMANDS.VISCA_PT_MAXSPEED_INQ);


            return packet;
        }

        public static VISCAPacket PrepareZomeTelePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_ZOOM_TELE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            // Zoom actions share one layout: the zoom code, then a byte that selects tele, wide,
            // stop or a speed variant.
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM_TELE);


            return packet;
        }

        public static VISCAPacket PrepareZomeWidePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_ZOOM_WIDE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM_WIDE);


            return packet;
        }

        public static VISCAPacket PrepareZomeWideSpeedPacket(int speed)
        {

        VISCAPacket packet = new VISCAPacket();
        packet.Command = VISCA_COMMANDS.VISCA_ZOOM_WIDE_SPEED;

        InitPacket(packet);
        AppendByte(packet, 0x01);
        AppendByte(packet, 0x04);
        AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM);
        // Only the low three bits of speed are ORed into the code, so 0–7 pass unchanged, 10 sends
        // code|2 and 8 sends the bare code. The OR keeps any bits already set in the code.
        AppendByte(packet, (byte)(VISCA_COMMANDS.VISCA_ZOOM_WIDE_SPEED | (speed&0x07)));


        return packet;
    }

        public static VISCAPacket PrepareZomeTeleSpeedPacket(int speed)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_ZOOM_TELE_SPEED;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM);
            // Masks speed exactly as PrepareZomeWideSpeedPacket does, with the tele-speed code as
            // the base.
            AppendByte(packet, (byte)(VISCA_COMMANDS.VISCA_ZOOM_TELE_SPEED | (speed & 0x07)));


            return packet;
        }

        public static VISCAPacket PrepareZomeStopPacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_ZOOM_STOP;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM);
            // Sends the zoom stop byte; no speed or position travels with it.
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM_STOP);


            return packet;
        }

        public static VISCAPacket PrepareZomePacket(int zoom)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_ZOOM_VALUE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM_VALUE);
            // Uses the same four-digit split as PrepareSetPanTiltPacket, done here on int. The
            // masks keep only the low 16 bits, so 0x14000 sends 0x04 0x00 0x00 0x00.
            AppendByte(packet, (byte)((zoom & 0xF000) >> 12));
            AppendByte(packet, (byte)((zoom & 0x0F00) >> 8));
            AppendByte(packet, (byte)((zoom & 0x00F0) >> 4));
            AppendByte(packet, (byte)(zoom & 0x000F));


            return packet;
        }
        

        /// <summary>
        /// Produces the same bytes and the same Command as PrepareZomeWidePacket.
        /// </summary>
        public static VISCAPacket PrepareZoomWidePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_ZOOM_WIDE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM_WIDE);


            return packet;
        }

        /// <summary>
        /// Produces the same bytes and the same Command as PrepareZomeTelePacket.
        /// </summary>
        public static VISCAPacket PrepareZoomTelePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_ZOOM_TELE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM_TELE);


            return packet;
        }

        public static VISCAPacket PrepareGetZoomValuePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_ZOOM_VALUE;

            InitPacket(packet);
            // Inquiry for the value that PrepareZomePacket sets. Both builders store the same code
            // in Command.
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_ZOOM_VALUE);


            return packet;
        }



        public static VISCAPacket PrepareFocusPacket(CameraFocusType focusType)
        {

            // Command is set only inside the switch. A focus type that no case handles leaves
            // Command as constructed and ends the packet after 0x01 0x04.
            VISCAPacket packet = new VISCAPacket();
            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);

            switch (focusType)
            {

                // Auto and Manual send the auto-focus code with an on or off byte. Up, Down and
                // Stop send the focus code with a far, near or stop byte, and Up maps to far.
                case CameraFocusType.Auto:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS_AUTO);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS_AUTO_ON);
                    packet.Command = VISCA_COMMANDS.VISCA_FOCUS_AUTO_ON;
                    break;

                case CameraFocusType.Manual:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS_AUTO);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS_AUTO_OFF);
                    packet.Command = VISCA_COMMANDS.VISCA_FOCUS_AUTO_OFF;
                    break;
                    
                case CameraFocusType.Up:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS_FAR);
                    packet.Command = VISCA_COMMANDS.VISCA_FOCUS_FAR;
                    break;
                case CameraFocusType.Down:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS_NEAR);
                    packet.Command = VISCA_COMMANDS.VISCA_FOCUS_NEAR;
                    break;
                case CameraFocusType.Stop:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS_STOP);
                    packet.Command = VISCA_COMMANDS.VISCA_FOCUS_STOP;
                    break;
            }

            return packet;
        }

        public static VISCAPacket PrepareFocusValuePacket(int focus)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_FOCUS_VALUE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS_VALUE);
            // Same four-digit split as PrepareZomePacket; for example, 0x0A0B sends 0x00 0x0A 0x00
            // 0x0B.
            AppendByte(packet, (byte)((focus & 0xF000) >> 12));
            AppendByte(packet, (byte)((focus & 0x0F00) >> 8));
            AppendByte(packet, (byte)((focus & 0x00F0) >> 4));
            AppendByte(packet, (byte)(focus & 0x000F));


            return packet;
        }

        public static VISCAPacket PrepareGetFocusModePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_FOCUS_MODE;

            InitPacket(packet);
            // Inquiry for the focus mode, the setting that PrepareFocusPacket's Auto and Manual
            // cases change.
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS_MODE);

            return packet;
        }

        public static VISCAPacket PrepareGetFocusValuePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_FOCUS_VALUE;

            InitPacket(packet);
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS_VALUE);


            return packet;
        }

        public static VISCAPacket PrepareFocusFarSpeedPacket(int speed)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_FOCUS_FAR_SPEED;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS);
            // Builds like the zoom speed builders, with the focus code first. Speed 9 sends the
            // far-speed code ORed with 1.
            AppendByte(packet, (byte)(VISCA_COMMANDS.VISCA_FOCUS_FAR_SPEED | (speed & 0x07)));
            
            return packet;
        }

        public static VISCAPacket PrepareFocusNearSpeedPacket(int speed)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_FOCUS_NEAR_SPEED;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_FOCUS);
            // Same three-bit masking as PrepareFocusFarSpeedPacket, with the near-speed code as
            // the base.
            AppendByte(packet, (byte)(VISCA_COMMANDS.VISCA_FOCUS_NEAR_SPEED | (speed & 0x07)));            

            return packet;
        }

        public static VISCAPacket PrepareIrisPacket(CameraIrisType irisType)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_IRIS;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);

            // Auto and Manual change the auto-exposure mode, while Up and Down step the iris using
            // the shared up and down definitions. Any other type ends the packet after 0x01 0x04.
            switch (irisType)
            {

                case CameraIrisType.Auto:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_AUTO_EXP);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_AUTO_EXP_FULL_AUTO);
                    break;


                case CameraIrisType.Manual:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_AUTO_EXP);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_AUTO_EXP_MANUAL);
                    break;


                case CameraIrisType.Up:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_IRIS);
                    AppendByte(packet, VISCA_DEFINITIONS.VISCA_UP);
                    break;

                case CameraIrisType.Down:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_IRIS);
                    AppendByte(packet, VISCA_DEFINITIONS.VISCA_DOWN);
                    break;
            }

            return packet;
        }

        public static VISCAPacket PrepareIrisValuePacket(int iris)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_IRIS_VALUE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_IRIS_VALUE);
            // Iris value uses the four-digit split, so only the low 16 bits of iris are sent.
            AppendByte(packet, (byte)((iris & 0xF000) >> 12));
            AppendByte(packet, (byte)((iris & 0x0F00) >> 8));
            AppendByte(packet, (byte)((iris & 0x00F0) >> 4));
            AppendByte(packet, (byte)(iris & 0x000F));


            return packet;
        }

        public static VISCAPacket PrepareGetIrisValuePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_IRIS_VALUE;

            InitPacket(packet);
            // Inquiry for the value that PrepareIrisValuePacket sets.
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_IRIS_VALUE);


            return packet;
        }

        /// <summary>
        /// Sends the iris code followed by the reset definition, with no value digits.
        /// </summary>
        public static VISCAPacket PrepareIrisResetPacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_IRIS_VALUE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            // Sends two bytes after the header, against the five sent by PrepareIrisValuePacket.
            AppendByte(packet, VISCA_COMMANDS.VISCA_IRIS);
            AppendByte(packet, VISCA_DEFINITIONS.VISCA_RESET);
            
            return packet;
        }

        public static VISCAPacket PrepareApertureValuePacket(int aperture)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_APERTURE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_APERTURE_VALUE);
            // Four-digit split after the aperture value code; for example, 0x0123 sends 0x00 0x01
            // 0x02 0x03.
            AppendByte(packet, (byte)((aperture & 0xF000) >> 12));
            AppendByte(packet, (byte)((aperture & 0x0F00) >> 8));
            AppendByte(packet, (byte)((aperture & 0x00F0) >> 4));
            AppendByte(packet, (byte)(aperture & 0x000F));


            return packet;
        }

        public static VISCAPacket PrepareApertureResetPacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_APERTURE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            // Aperture code followed by the shared reset definition, the same layout that
            // PrepareIrisResetPacket uses for iris.
            AppendByte(packet, VISCA_COMMANDS.VISCA_APERTURE);
            AppendByte(packet, VISCA_DEFINITIONS.VISCA_RESET);


            return packet;
        }

        public static VISCAPacket PrepareGetApertureValuePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_APERTURE_VALUE;

            InitPacket(packet);
            // Inquiry for the aperture value code that PrepareApertureValuePacket sends.
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_APERTURE_VALUE);


            return packet;
        }

        public static VISCAPacket PrepareStateModePacket(StateMode state_mode)
        {

            // Sends the same bytes as the Auto and Manual cases of PrepareIrisPacket, and Command
            // is not assigned anywhere in this method.
            VISCAPacket packet = new VISCAPacket();
            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);

            // Any StateMode other than Auto or Manual ends the packet after 0x01 0x04.
            switch (state_mode)
            {

                case StateMode.Auto:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_AUTO_EXP);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_AUTO_EXP_FULL_AUTO);
                    
                    break;

                case StateMode.Manual:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_AUTO_EXP);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_AUTO_EXP_MANUAL);
                    
                    break;
            }

            return packet;
        }

        public static VISCAPacket PrepareShutterPacket(CameraShutterType shutterType)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_IRIS;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            // Only Up and Down are handled, stepping the shutter with the shared up and down
            // definitions. Other values end after 0x01 0x04.
            switch (shutterType)
            {

                case CameraShutterType.Up:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_SHUTTER);
                    AppendByte(packet, VISCA_DEFINITIONS.VISCA_UP);
                    break;

                case CameraShutterType.Down:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_SHUTTER);
                    AppendByte(packet, VISCA_DEFINITIONS.VISCA_DOWN);
                    break;
            }

            return packet;
        }

        public static VISCAPacket PrepareGetShutterValuePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_SHUTTER_VALUE;

            InitPacket(packet);
            // Inquiry for the shutter value that PrepareShutterValuePacket sets.
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_SHUTTER_VALUE);


            return packet;
        }

        public static VISCAPacket PrepareShutterValuePacket(int shutter)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_SHUTTER_VALUE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_SHUTTER_VALUE);
            // Shutter value uses the four-digit split, most significant first, keeping only the
            // low 16 bits.
            AppendByte(packet, (byte)((shutter & 0xF000) >> 12));
            AppendByte(packet, (byte)((shutter & 0x0F00) >> 8));
            AppendByte(packet, (byte)((shutter & 0x00F0) >> 4));
            AppendByte(packet, (byte)(shutter & 0x000F));


            return packet;
        }

        public static VISCAPacket PrepareGainPacket(CameraGainType gainType)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_IRIS;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            // Only Up and Down are handled, stepping gain the same way the shutter builder steps
            // the shutter.
            switch (gainType)
            {

                case CameraGainType.Up:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_GAIN);
                    AppendByte(packet, VISCA_DEFINITIONS.VISCA_UP);
                    break;

                case CameraGainType.Down:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_GAIN);
                    AppendByte(packet, VISCA_DEFINITIONS.VISCA_DOWN);
                    break;
            }

            return packet;
        }

        public static VISCAPacket PrepareGetGainValuePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_GAIN_VALUE;

            InitPacket(packet);
            // Inquiry for the gain value that PrepareGainValuePacket sets.
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_GAIN_VALUE);


            return packet;
        }

        public static VISCAPacket PrepareGainValuePacket(int gain)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_GAIN_VALUE;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_GAIN_VALUE);
            // Gain value uses the four-digit split, so 0x0010 sends 0x00 0x00 0x01 0x00.
            AppendByte(packet, (byte)((gain & 0xF000) >> 12));
            AppendByte(packet, (byte)((gain & 0x0F00) >> 8));
            AppendByte(packet, (byte)((gain & 0x00F0) >> 4));
            AppendByte(packet, (byte)(gain & 0x000F));

            return packet;
        }

        public static VISCAPacket PrepareColorTempPacket(CameraWhiteBalanceType wbType)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_IRIS;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            // High and Low step the colour temperature with the shared up and down definitions.
            // Each preset case sends one fixed byte after the code, and any other type ends after
            // 0x01 0x04.
            switch (wbType)
            {

                case CameraWhiteBalanceType.High:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);
                    AppendByte(packet, VISCA_DEFINITIONS.VISCA_UP);
                    break;

                case CameraWhiteBalanceType.Low:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);
                    AppendByte(packet, VISCA_DEFINITIONS.VISCA_DOWN);
                    break;

                case CameraWhiteBalanceType.P3200K:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);
                    AppendByte(packet, 0x11);
                    break;

                case CameraWhiteBalanceType.P5600K:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);
                    AppendByte(packet, 0x39);
                    break;
            }

            return packet;
        }

        public static VISCAPacket PrepareGetColorTempValuePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_WB_COLOR_TEMP;

            InitPacket(packet);
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x04);
            // Inquiry for the colour-temperature code that both colour-temperature setters send.
            AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);


            return packet;
        }

        public static VISCAPacket PrepareColorTempValuePacket(int color_temp)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_WB_COLOR_TEMP;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);
            // Only the low byte of color_temp is sent, as two four-bit digits. For example, 0x2B
            // sends 0x02 0x0B, and 0x12B sends the same two bytes.
            AppendByte(packet, (byte)((color_temp & 0x00F0) >> 4));
            AppendByte(packet, (byte)(color_temp & 0x000F));

            return packet;
        }

        public static VISCAPacket PrepareWhiteBalancePacket(CameraWhiteBalanceType wbType)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_IRIS;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            // Auto and Manual pick the white-balance mode, with Manual using the
            // colour-temperature code as its mode byte. High and Low match PrepareColorTempPacket.
            // Each preset sends two digit bytes, the layout PrepareColorTempValuePacket gives for
            // 0x07 and 0x1D, instead of the single byte PrepareColorTempPacket sends for the same
            // preset.
            switch (wbType)
            {

                case CameraWhiteBalanceType.Auto:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB_AUTO);
                    break;

                case CameraWhiteBalanceType.Manual:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB);
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);
                    break;

                case CameraWhiteBalanceType.High:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);
                    AppendByte(packet, VISCA_DEFINITIONS.VISCA_UP);
                    break;

                case CameraWhiteBalanceType.Low:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);
                    AppendByte(packet, VISCA_DEFINITIONS.VISCA_DOWN);
                    break;

                case CameraWhiteBalanceType.P3200K:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);
                    AppendByte(packet, 0x00);
                    AppendByte(packet, 0x07);
                    break;

                case CameraWhiteBalanceType.P5600K:
                    AppendByte(packet, VISCA_COMMANDS.VISCA_WB_COLOR_TEMP);
                    AppendByte(packet, 0x01);
                    AppendByte(packet, 0x0D);
                    break;
            }

            return packet;
        }

        public static VISCAPacket PrepareGetWhiteBalanceValuePacket()
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_WB;

            InitPacket(packet);
            AppendByte(packet, 0x09);
            AppendByte(packet, 0x04);
            // Inquiry for the white-balance code that PrepareWhiteBalanceValuePacket sends.
            AppendByte(packet, VISCA_COMMANDS.VISCA_WB);


            return packet;
        }

        public static VISCAPacket PrepareWhiteBalanceValuePacket(int value)
        {

            VISCAPacket packet = new VISCAPacket();
            packet.Command = VISCA_COMMANDS.VISCA_WB;

            InitPacket(packet);
            AppendByte(packet, 0x01);
            AppendByte(packet, 0x04);
            AppendByte(packet, VISCA_COMMANDS.VISCA_WB);
            // Sent as one raw byte rather than split into digits. The cast keeps only the low
            // eight bits, so 0x105 sends 0x05.
            AppendByte(packet, (byte)(value));

            return packet;
        }

    }

}
