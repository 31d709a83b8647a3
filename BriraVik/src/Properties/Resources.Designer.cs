namespace BriraVik.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BriraVik.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActiveState {
            get {
                return ResourceManager.GetString("ActiveState", resourceCulture);
            }
        }
        
        public static string AirDevice {
            get {
                return ResourceManager.GetString("AirDevice", resourceCulture);
            }
        }
        
        public static string Backgrounds {
            get {
                return ResourceManager.GetString("Backgrounds", resourceCulture);
            }
        }
        
        public static string BitNumber063 {
            get {
                return ResourceManager.GetString("BitNumber063", resourceCulture);
            }
        }
        
        public static string Business {
            get {
                return ResourceManager.GetString("Business", resourceCulture);
            }
        }
        
        public static string butAdd {
            get {
                return ResourceManager.GetString("butAdd", resourceCulture);
            }
        }
        
        public static string butCancel {
            get {
                return ResourceManager.GetString("butCancel", resourceCulture);
            }
        }
        
        public static string butChoose {
            get {
                return ResourceManager.GetString("butChoose", resourceCulture);
            }
        }
        
        public static string butDelete {
            get {
                return ResourceManager.GetString("butDelete", resourceCulture);
            }
        }
        
        public static string butDeleteIcon {
            get {
                return ResourceManager.GetString("butDeleteIcon", resourceCulture);
            }
        }
        
        public static string butEdit {
            get {
                return ResourceManager.GetString("butEdit", resourceCulture);
            }
        }
        
        public static string butOk {
            get {
                return ResourceManager.GetString("butOk", resourceCulture);
            }
        }
        
        public static string butSelectIcon {
            get {
                return ResourceManager.GetString("butSelectIcon", resourceCulture);
            }
        }
        
        public static string butSelectImage {
            get {
                return ResourceManager.GetString("butSelectImage", resourceCulture);
            }
        }
        
        public static string Common {
            get {
                return ResourceManager.GetString("Common", resourceCulture);
            }
        }
        
        public static string CurrentColorTheme {
            get {
                return ResourceManager.GetString("CurrentColorTheme", resourceCulture);
            }
        }
        
        public static string defaultButtonTitle {
            get {
                return ResourceManager.GetString("defaultButtonTitle", resourceCulture);
            }
        }
        
        public static string EditRemoteDevice {
            get {
                return ResourceManager.GetString("EditRemoteDevice", resourceCulture);
            }
        }
        
        public static string Enum_JinglesHeaderView_Inline {
            get {
                return ResourceManager.GetString("Enum_JinglesHeaderView_Inline", resourceCulture);
            }
        }
        
        public static string Enum_JinglesHeaderView_StandartView {
            get {
                return ResourceManager.GetString("Enum_JinglesHeaderView_StandartView", resourceCulture);
            }
        }
        
        public static string Enum_ProgressBarStyle_Standart {
            get {
                return ResourceManager.GetString("Enum_ProgressBarStyle_Standart", resourceCulture);
            }
        }
        
        public static string Enum_ProgressBarStyle_VerticalLine {
            get {
                return ResourceManager.GetString("Enum_ProgressBarStyle_VerticalLine", resourceCulture);
            }
        }
        
        public static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        public static string FaderRemote {
            get {
                return ResourceManager.GetString("FaderRemote", resourceCulture);
            }
        }
        
        public static string FigureStrokeAwaitingColor {
            get {
                return ResourceManager.GetString("FigureStrokeAwaitingColor", resourceCulture);
            }
        }
        
        public static string FigureStrokeAwaitingThickness {
            get {
                return ResourceManager.GetString("FigureStrokeAwaitingThickness", resourceCulture);
            }
        }
        
        public static string FigureStrokeColor {
            get {
                return ResourceManager.GetString("FigureStrokeColor", resourceCulture);
            }
        }
        
        public static string FigureStrokeThickness {
            get {
                return ResourceManager.GetString("FigureStrokeThickness", resourceCulture);
            }
        }
        
        public static string Food {
            get {
                return ResourceManager.GetString("Food", resourceCulture);
            }
        }
        
        public static string HeaderView {
            get {
                return ResourceManager.GetString("HeaderView", resourceCulture);
            }
        }
        
        public static byte[] Icon_Business_BankCard_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Business_BankCard_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Business_Basket_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Business_Basket_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Business_Briefcase_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Business_Briefcase_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Business_Businessman_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Business_Businessman_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Business_Cart_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Business_Cart_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Business_HardCase_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Business_HardCase_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Business_MoneyBag_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Business_MoneyBag_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Business_PaperStaple_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Business_PaperStaple_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Business_Percent_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Business_Percent_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Business_PiggyBank_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Business_PiggyBank_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Event_Balloon_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Event_Balloon_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Event_Campfire_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Event_Campfire_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Event_ChristmasTree_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Event_ChristmasTree_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Event_Flower1_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Event_Flower1_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Event_TreeLeaf_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Event_TreeLeaf_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Food_Beer_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Food_Beer_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Food_Bonbon_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Food_Bonbon_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Food_Muffin_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Food_Muffin_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Food_Sandwich_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Food_Sandwich_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Food_WineRed_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Food_WineRed_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Food_WineWhite_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Food_WineWhite_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_CellPhone_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_CellPhone_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_Copy_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_Copy_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_Desktop_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_Desktop_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_Geotag_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_Geotag_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_Home_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_Home_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_Laptop_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_Laptop_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_NewDoc_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_NewDoc_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_Paste_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_Paste_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_PhoneOutlineIdle_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_PhoneOutlineIdle_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_PhoneSolidRinging_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_PhoneSolidRinging_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_Remove_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_Remove_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_RSS_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_RSS_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_SaveFloppy_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_SaveFloppy_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_WebBrowser_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_WebBrowser_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_ZoomIn_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_ZoomIn_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_IT_ZoomOut_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_IT_ZoomOut_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Media_CinemaCamera_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Media_CinemaCamera_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Media_CinemaFilm_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Media_CinemaFilm_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Media_FilmSpool_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Media_FilmSpool_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Media_FilmTag_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Media_FilmTag_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Media_PhotoCamera_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Media_PhotoCamera_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Media_TVBox_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Media_TVBox_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Misc_ArtisticBrush_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Misc_ArtisticBrush_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Misc_Letters_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Misc_Letters_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Misc_Marker_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Misc_Marker_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Misc_Milkshake_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Misc_Milkshake_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Misc_Pill_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Misc_Pill_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Misc_Pin_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Misc_Pin_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Misc_Shield_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Misc_Shield_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Misc_Shower_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Misc_Shower_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_Audio_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_Audio_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_BassClef_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_BassClef_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_Bell_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_Bell_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_CD_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_CD_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_ClavOctave_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_ClavOctave_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_ConsoleFaders_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_ConsoleFaders_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_Discoball_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_Discoball_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_Guitar_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_Guitar_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_Headphones_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_Headphones_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_Microphone_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_Microphone_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_Notes_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_Notes_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_Pipe_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_Pipe_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_RadioMicrophone_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_RadioMicrophone_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_SnareDrum_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_SnareDrum_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_Speaker_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_Speaker_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_SpectralBands_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_SpectralBands_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_TrebleClef_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_TrebleClef_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_VinylRecord_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_VinylRecord_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Music_Volume_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Music_Volume_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Sport_BasketballBasket_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Sport_BasketballBasket_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Sport_Cycling_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Sport_Cycling_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Sport_FinishFlag_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Sport_FinishFlag_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Sport_FootballBall_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Sport_FootballBall_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Sport_Hockey_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Sport_Hockey_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Sport_Swimming_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Sport_Swimming_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Sport_TennisRacket_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Sport_TennisRacket_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_System_AirChannelA_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_System_AirChannelA_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_System_AirChannelB_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_System_AirChannelB_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_System_AirChannelC_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_System_AirChannelC_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_System_AirChannelD_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_System_AirChannelD_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_System_PFL_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_System_PFL_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_System_RedoIcon_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_System_RedoIcon_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_System_Triangle_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_System_Triangle_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_System_UndoIcon_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_System_UndoIcon_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Transport_AirplaneIdle_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Transport_AirplaneIdle_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Transport_AirplaneLanding_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Transport_AirplaneLanding_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Transport_AirplaneTakeOff_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Transport_AirplaneTakeOff_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Transport_Barrier_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Transport_Barrier_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Transport_Bus_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Transport_Bus_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Transport_Halt_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Transport_Halt_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Transport_Pointer_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Transport_Pointer_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Transport_Ship_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Transport_Ship_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Transport_Train_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Transport_Train_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Icon_Transport_Tram_svg {
            get {
                object obj = ResourceManager.GetObject("Icon_Transport_Tram_svg", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string InlineButtonHeight {
            get {
                return ResourceManager.GetString("InlineButtonHeight", resourceCulture);
            }
        }
        
        public static string InlineButtonWidth {
            get {
                return ResourceManager.GetString("InlineButtonWidth", resourceCulture);
            }
        }
        
        public static string InlineMenuButtonWidth {
            get {
                return ResourceManager.GetString("InlineMenuButtonWidth", resourceCulture);
            }
        }
        
        public static string ManualOnAirSwitch {
            get {
                return ResourceManager.GetString("ManualOnAirSwitch", resourceCulture);
            }
        }
        
        public static string MasterSign {
            get {
                return ResourceManager.GetString("MasterSign", resourceCulture);
            }
        }
        
        public static string mbAddImageThemeError {
            get {
                return ResourceManager.GetString("mbAddImageThemeError", resourceCulture);
            }
        }
        
        public static string mbDeleteImageThemeError {
            get {
                return ResourceManager.GetString("mbDeleteImageThemeError", resourceCulture);
            }
        }
        
        public static string mbImageThemeAlreadyExist {
            get {
                return ResourceManager.GetString("mbImageThemeAlreadyExist", resourceCulture);
            }
        }
        
        public static string mbLoadImageError {
            get {
                return ResourceManager.GetString("mbLoadImageError", resourceCulture);
            }
        }
        
        public static string mbReloadUnsavedLayout {
            get {
                return ResourceManager.GetString("mbReloadUnsavedLayout", resourceCulture);
            }
        }
        
        public static string mbSaveImageError {
            get {
                return ResourceManager.GetString("mbSaveImageError", resourceCulture);
            }
        }
        
        public static string mbTextNotAllowedLayout {
            get {
                return ResourceManager.GetString("mbTextNotAllowedLayout", resourceCulture);
            }
        }
        
        public static string mbTitleError {
            get {
                return ResourceManager.GetString("mbTitleError", resourceCulture);
            }
        }
        
        public static string mbTitleInformation {
            get {
                return ResourceManager.GetString("mbTitleInformation", resourceCulture);
            }
        }
        
        public static string mbTitleWarning {
            get {
                return ResourceManager.GetString("mbTitleWarning", resourceCulture);
            }
        }
        
        public static string Media {
            get {
                return ResourceManager.GetString("Media", resourceCulture);
            }
        }
        
        public static string menu_CleaningModeUserButtons {
            get {
                return ResourceManager.GetString("menu_CleaningModeUserButtons", resourceCulture);
            }
        }
        
        public static string menu_ClearAllUserButtons {
            get {
                return ResourceManager.GetString("menu_ClearAllUserButtons", resourceCulture);
            }
        }
        
        public static string menu_CollapseUserButtons {
            get {
                return ResourceManager.GetString("menu_CollapseUserButtons", resourceCulture);
            }
        }
        
        public static string menu_DummyLayout {
            get {
                return ResourceManager.GetString("menu_DummyLayout", resourceCulture);
            }
        }
        
        public static string menu_PlaybackSettings {
            get {
                return ResourceManager.GetString("menu_PlaybackSettings", resourceCulture);
            }
        }
        
        public static string menu_Properties {
            get {
                return ResourceManager.GetString("menu_Properties", resourceCulture);
            }
        }
        
        public static string menu_ShowUserButtons {
            get {
                return ResourceManager.GetString("menu_ShowUserButtons", resourceCulture);
            }
        }
        
        public static string menuChangeIconZone {
            get {
                return ResourceManager.GetString("menuChangeIconZone", resourceCulture);
            }
        }
        
        public static string menuChangeTextZone {
            get {
                return ResourceManager.GetString("menuChangeTextZone", resourceCulture);
            }
        }
        
        public static string menuCopyButton {
            get {
                return ResourceManager.GetString("menuCopyButton", resourceCulture);
            }
        }
        
        public static string menuCreateButton {
            get {
                return ResourceManager.GetString("menuCreateButton", resourceCulture);
            }
        }
        
        public static string menuDeleteButton {
            get {
                return ResourceManager.GetString("menuDeleteButton", resourceCulture);
            }
        }
        
        public static string menuEditZonesItem {
            get {
                return ResourceManager.GetString("menuEditZonesItem", resourceCulture);
            }
        }
        
        public static string menuPaste {
            get {
                return ResourceManager.GetString("menuPaste", resourceCulture);
            }
        }
        
        public static string menuPlayButton {
            get {
                return ResourceManager.GetString("menuPlayButton", resourceCulture);
            }
        }
        
        public static string menuSelectAll {
            get {
                return ResourceManager.GetString("menuSelectAll", resourceCulture);
            }
        }
        
        public static string Misc {
            get {
                return ResourceManager.GetString("Misc", resourceCulture);
            }
        }
        
        public static string Music {
            get {
                return ResourceManager.GetString("Music", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string nextUserButtonCmdMenu {
            get {
                return ResourceManager.GetString("nextUserButtonCmdMenu", resourceCulture);
            }
        }
        
        public static string nextUserButtonCmdMenuDecs {
            get {
                return ResourceManager.GetString("nextUserButtonCmdMenuDecs", resourceCulture);
            }
        }
        
        public static string NjmDockEnum_Bottom {
            get {
                return ResourceManager.GetString("NjmDockEnum_Bottom", resourceCulture);
            }
        }
        
        public static string NjmDockEnum_Left {
            get {
                return ResourceManager.GetString("NjmDockEnum_Left", resourceCulture);
            }
        }
        
        public static string NjmDockEnum_Right {
            get {
                return ResourceManager.GetString("NjmDockEnum_Right", resourceCulture);
            }
        }
        
        public static string NjmDockEnum_Top {
            get {
                return ResourceManager.GetString("NjmDockEnum_Top", resourceCulture);
            }
        }
        
        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        public static string OnAirChangeMode_NotOnAir {
            get {
                return ResourceManager.GetString("OnAirChangeMode_NotOnAir", resourceCulture);
            }
        }
        
        public static string OnAirChangeMode_OnAir {
            get {
                return ResourceManager.GetString("OnAirChangeMode_OnAir", resourceCulture);
            }
        }
        
        public static string OnAirChangeMode_Unchanged {
            get {
                return ResourceManager.GetString("OnAirChangeMode_Unchanged", resourceCulture);
            }
        }
        
        public static string OnAirDefaultState {
            get {
                return ResourceManager.GetString("OnAirDefaultState", resourceCulture);
            }
        }
        
        public static string phonogrammAdd {
            get {
                return ResourceManager.GetString("phonogrammAdd", resourceCulture);
            }
        }
        
        public static string phonogrammClearElements {
            get {
                return ResourceManager.GetString("phonogrammClearElements", resourceCulture);
            }
        }
        
        public static string phonogrammEditMainElement {
            get {
                return ResourceManager.GetString("phonogrammEditMainElement", resourceCulture);
            }
        }
        
        public static string ProgressBarStyle {
            get {
                return ResourceManager.GetString("ProgressBarStyle", resourceCulture);
            }
        }
        
        public static string PropsAirDeviceA {
            get {
                return ResourceManager.GetString("PropsAirDeviceA", resourceCulture);
            }
        }
        
        public static string PropsAirDeviceB {
            get {
                return ResourceManager.GetString("PropsAirDeviceB", resourceCulture);
            }
        }
        
        public static string PropsAirDeviceC {
            get {
                return ResourceManager.GetString("PropsAirDeviceC", resourceCulture);
            }
        }
        
        public static string PropsAirDeviceD {
            get {
                return ResourceManager.GetString("PropsAirDeviceD", resourceCulture);
            }
        }
        
        public static string PropsFontSizeTabs {
            get {
                return ResourceManager.GetString("PropsFontSizeTabs", resourceCulture);
            }
        }
        
        public static string PropsItemBackgroundImageStretch {
            get {
                return ResourceManager.GetString("PropsItemBackgroundImageStretch", resourceCulture);
            }
        }
        
        public static string PropsItemBlurSize {
            get {
                return ResourceManager.GetString("PropsItemBlurSize", resourceCulture);
            }
        }
        
        public static string PropsItemGaussianRadiusFigure {
            get {
                return ResourceManager.GetString("PropsItemGaussianRadiusFigure", resourceCulture);
            }
        }
        
        public static string PropsItemIconsColor {
            get {
                return ResourceManager.GetString("PropsItemIconsColor", resourceCulture);
            }
        }
        
        public static string PropsItemIsUserButtonsVisible {
            get {
                return ResourceManager.GetString("PropsItemIsUserButtonsVisible", resourceCulture);
            }
        }
        
        public static string PropsItemNextPlayingColor1 {
            get {
                return ResourceManager.GetString("PropsItemNextPlayingColor1", resourceCulture);
            }
        }
        
        public static string PropsItemNextPlayingColor2 {
            get {
                return ResourceManager.GetString("PropsItemNextPlayingColor2", resourceCulture);
            }
        }
        
        public static string PropsItemNowPlayingColor1 {
            get {
                return ResourceManager.GetString("PropsItemNowPlayingColor1", resourceCulture);
            }
        }
        
        public static string PropsItemNowPlayingColor2 {
            get {
                return ResourceManager.GetString("PropsItemNowPlayingColor2", resourceCulture);
            }
        }
        
        public static string PropsItemOpacityNext1 {
            get {
                return ResourceManager.GetString("PropsItemOpacityNext1", resourceCulture);
            }
        }
        
        public static string PropsItemOpacityNext2 {
            get {
                return ResourceManager.GetString("PropsItemOpacityNext2", resourceCulture);
            }
        }
        
        public static string PropsItemOpacityPlaying1 {
            get {
                return ResourceManager.GetString("PropsItemOpacityPlaying1", resourceCulture);
            }
        }
        
        public static string PropsItemOpacityPlaying2 {
            get {
                return ResourceManager.GetString("PropsItemOpacityPlaying2", resourceCulture);
            }
        }
        
        public static string PropsItemSliderBackgroundOpacity {
            get {
                return ResourceManager.GetString("PropsItemSliderBackgroundOpacity", resourceCulture);
            }
        }
        
        public static string PropsItemSliderButtonsBackground {
            get {
                return ResourceManager.GetString("PropsItemSliderButtonsBackground", resourceCulture);
            }
        }
        
        public static string PropsItemSliderButtonsOpacity {
            get {
                return ResourceManager.GetString("PropsItemSliderButtonsOpacity", resourceCulture);
            }
        }
        
        public static string PropsItemSliderHeight {
            get {
                return ResourceManager.GetString("PropsItemSliderHeight", resourceCulture);
            }
        }
        
        public static string PropsItemSliderThumbBackground {
            get {
                return ResourceManager.GetString("PropsItemSliderThumbBackground", resourceCulture);
            }
        }
        
        public static string PropsItemSliderThumbOpacity {
            get {
                return ResourceManager.GetString("PropsItemSliderThumbOpacity", resourceCulture);
            }
        }
        
        public static string PropsItemSliderWidth {
            get {
                return ResourceManager.GetString("PropsItemSliderWidth", resourceCulture);
            }
        }
        
        public static string PropsItemUserbuttonCleaningMode1 {
            get {
                return ResourceManager.GetString("PropsItemUserbuttonCleaningMode1", resourceCulture);
            }
        }
        
        public static string PropsItemUserbuttonCleaningMode2 {
            get {
                return ResourceManager.GetString("PropsItemUserbuttonCleaningMode2", resourceCulture);
            }
        }
        
        public static string PropsItemUserButtonCornerRadius {
            get {
                return ResourceManager.GetString("PropsItemUserButtonCornerRadius", resourceCulture);
            }
        }
        
        public static string PropsItemUserButtonCounterFontSize {
            get {
                return ResourceManager.GetString("PropsItemUserButtonCounterFontSize", resourceCulture);
            }
        }
        
        public static string PropsItemUserButtonFontColor {
            get {
                return ResourceManager.GetString("PropsItemUserButtonFontColor", resourceCulture);
            }
        }
        
        public static string PropsItemUserButtonFontSize {
            get {
                return ResourceManager.GetString("PropsItemUserButtonFontSize", resourceCulture);
            }
        }
        
        public static string PropsItemUserbuttonHighlighted1 {
            get {
                return ResourceManager.GetString("PropsItemUserbuttonHighlighted1", resourceCulture);
            }
        }
        
        public static string PropsItemUserbuttonHighlighted2 {
            get {
                return ResourceManager.GetString("PropsItemUserbuttonHighlighted2", resourceCulture);
            }
        }
        
        public static string PropsItemUserButtonsCount {
            get {
                return ResourceManager.GetString("PropsItemUserButtonsCount", resourceCulture);
            }
        }
        
        public static string PropsItemUserButtonsDock {
            get {
                return ResourceManager.GetString("PropsItemUserButtonsDock", resourceCulture);
            }
        }
        
        public static string PropsItemUserButtonSize {
            get {
                return ResourceManager.GetString("PropsItemUserButtonSize", resourceCulture);
            }
        }
        
        public static string PropsItemUserButtonsMode {
            get {
                return ResourceManager.GetString("PropsItemUserButtonsMode", resourceCulture);
            }
        }
        
        public static string PropsPFLDevice {
            get {
                return ResourceManager.GetString("PropsPFLDevice", resourceCulture);
            }
        }
        
        public static string questionDeleteSelectedButtons {
            get {
                return ResourceManager.GetString("questionDeleteSelectedButtons", resourceCulture);
            }
        }
        
        public static string questionDeleteSelectedPages {
            get {
                return ResourceManager.GetString("questionDeleteSelectedPages", resourceCulture);
            }
        }
        
        public static string questionHasChangesLayout {
            get {
                return ResourceManager.GetString("questionHasChangesLayout", resourceCulture);
            }
        }
        
        public static string questionRefreshLayout {
            get {
                return ResourceManager.GetString("questionRefreshLayout", resourceCulture);
            }
        }
        
        public static string questionSaveUnsavedData {
            get {
                return ResourceManager.GetString("questionSaveUnsavedData", resourceCulture);
            }
        }
        
        public static string redoCmdMenu {
            get {
                return ResourceManager.GetString("redoCmdMenu", resourceCulture);
            }
        }
        
        public static string redoCmdMenuDecs {
            get {
                return ResourceManager.GetString("redoCmdMenuDecs", resourceCulture);
            }
        }
        
        public static string RemoteControlDevice {
            get {
                return ResourceManager.GetString("RemoteControlDevice", resourceCulture);
            }
        }
        
        public static string RemoteDevConfigInfo {
            get {
                return ResourceManager.GetString("RemoteDevConfigInfo", resourceCulture);
            }
        }
        
        public static string saveLayoutCmdMenu {
            get {
                return ResourceManager.GetString("saveLayoutCmdMenu", resourceCulture);
            }
        }
        
        public static string saveLayoutCmdMenuDecs {
            get {
                return ResourceManager.GetString("saveLayoutCmdMenuDecs", resourceCulture);
            }
        }
        
        public static string ShowPflButtonMode {
            get {
                return ResourceManager.GetString("ShowPflButtonMode", resourceCulture);
            }
        }
        
        public static string Sport {
            get {
                return ResourceManager.GetString("Sport", resourceCulture);
            }
        }
        
        public static string stopCmdMenu {
            get {
                return ResourceManager.GetString("stopCmdMenu", resourceCulture);
            }
        }
        
        public static string stopCmdMenuDecs {
            get {
                return ResourceManager.GetString("stopCmdMenuDecs", resourceCulture);
            }
        }
        
        public static string stopDev0CmdMenu {
            get {
                return ResourceManager.GetString("stopDev0CmdMenu", resourceCulture);
            }
        }
        
        public static string stopDev0CmdMenuDecs {
            get {
                return ResourceManager.GetString("stopDev0CmdMenuDecs", resourceCulture);
            }
        }
        
        public static string stopDev1CmdMenu {
            get {
                return ResourceManager.GetString("stopDev1CmdMenu", resourceCulture);
            }
        }
        
        public static string stopDev1CmdMenuDecs {
            get {
                return ResourceManager.GetString("stopDev1CmdMenuDecs", resourceCulture);
            }
        }
        
        public static string stopDev2CmdMenu {
            get {
                return ResourceManager.GetString("stopDev2CmdMenu", resourceCulture);
            }
        }
        
        public static string stopDev2CmdMenuDecs {
            get {
                return ResourceManager.GetString("stopDev2CmdMenuDecs", resourceCulture);
            }
        }
        
        public static string stopDev3CmdMenu {
            get {
                return ResourceManager.GetString("stopDev3CmdMenu", resourceCulture);
            }
        }
        
        public static string stopDev3CmdMenuDecs {
            get {
                return ResourceManager.GetString("stopDev3CmdMenuDecs", resourceCulture);
            }
        }
        
        public static string SwitchedOff {
            get {
                return ResourceManager.GetString("SwitchedOff", resourceCulture);
            }
        }
        
        public static string tbSearch {
            get {
                return ResourceManager.GetString("tbSearch", resourceCulture);
            }
        }
        
        public static string textImageName {
            get {
                return ResourceManager.GetString("textImageName", resourceCulture);
            }
        }
        
        public static string textImagePath {
            get {
                return ResourceManager.GetString("textImagePath", resourceCulture);
            }
        }
        
        public static string textImageTheme {
            get {
                return ResourceManager.GetString("textImageTheme", resourceCulture);
            }
        }
        
        public static string textNewImageTheme {
            get {
                return ResourceManager.GetString("textNewImageTheme", resourceCulture);
            }
        }
        
        public static string Themed {
            get {
                return ResourceManager.GetString("Themed", resourceCulture);
            }
        }
        
        public static string titleAddImage {
            get {
                return ResourceManager.GetString("titleAddImage", resourceCulture);
            }
        }
        
        public static string titleChangeLayout {
            get {
                return ResourceManager.GetString("titleChangeLayout", resourceCulture);
            }
        }
        
        public static string titleDeleteSelectedButtons {
            get {
                return ResourceManager.GetString("titleDeleteSelectedButtons", resourceCulture);
            }
        }
        
        public static string titleDeleteSelectedPages {
            get {
                return ResourceManager.GetString("titleDeleteSelectedPages", resourceCulture);
            }
        }
        
        public static string titleEditImageThemes {
            get {
                return ResourceManager.GetString("titleEditImageThemes", resourceCulture);
            }
        }
        
        public static string TitleNjmSettingsWindow {
            get {
                return ResourceManager.GetString("TitleNjmSettingsWindow", resourceCulture);
            }
        }
        
        public static string TitlePlaybackSettingsWindow {
            get {
                return ResourceManager.GetString("TitlePlaybackSettingsWindow", resourceCulture);
            }
        }
        
        public static string titleQuestionRefreshLayout {
            get {
                return ResourceManager.GetString("titleQuestionRefreshLayout", resourceCulture);
            }
        }
        
        public static string Transport {
            get {
                return ResourceManager.GetString("Transport", resourceCulture);
            }
        }
        
        public static string undoCmdMenu {
            get {
                return ResourceManager.GetString("undoCmdMenu", resourceCulture);
            }
        }
        
        public static string undoCmdMenuDecs {
            get {
                return ResourceManager.GetString("undoCmdMenuDecs", resourceCulture);
            }
        }
        
        public static string undoRedoAddButton {
            get {
                return ResourceManager.GetString("undoRedoAddButton", resourceCulture);
            }
        }
        
        public static string undoRedoAddButtonLink {
            get {
                return ResourceManager.GetString("undoRedoAddButtonLink", resourceCulture);
            }
        }
        
        public static string undoRedoAddPage {
            get {
                return ResourceManager.GetString("undoRedoAddPage", resourceCulture);
            }
        }
        
        public static string undoRedoAddPlayItem {
            get {
                return ResourceManager.GetString("undoRedoAddPlayItem", resourceCulture);
            }
        }
        
        public static string undoRedoChangeOrderPage {
            get {
                return ResourceManager.GetString("undoRedoChangeOrderPage", resourceCulture);
            }
        }
        
        public static string undoRedoEditButton {
            get {
                return ResourceManager.GetString("undoRedoEditButton", resourceCulture);
            }
        }
        
        public static string undoRedoEditButtonLink {
            get {
                return ResourceManager.GetString("undoRedoEditButtonLink", resourceCulture);
            }
        }
        
        public static string undoRedoEditPage {
            get {
                return ResourceManager.GetString("undoRedoEditPage", resourceCulture);
            }
        }
        
        public static string undoRedoEditPlayItem {
            get {
                return ResourceManager.GetString("undoRedoEditPlayItem", resourceCulture);
            }
        }
        
        public static string undoRedoGroupAddButton {
            get {
                return ResourceManager.GetString("undoRedoGroupAddButton", resourceCulture);
            }
        }
        
        public static string undoRedoGroupButton {
            get {
                return ResourceManager.GetString("undoRedoGroupButton", resourceCulture);
            }
        }
        
        public static string undoRedoGroupEditButton {
            get {
                return ResourceManager.GetString("undoRedoGroupEditButton", resourceCulture);
            }
        }
        
        public static string undoRedoGroupMoveButton {
            get {
                return ResourceManager.GetString("undoRedoGroupMoveButton", resourceCulture);
            }
        }
        
        public static string undoRedoGroupRemoveButton {
            get {
                return ResourceManager.GetString("undoRedoGroupRemoveButton", resourceCulture);
            }
        }
        
        public static string undoRedoGroupRemovePage {
            get {
                return ResourceManager.GetString("undoRedoGroupRemovePage", resourceCulture);
            }
        }
        
        public static string undoRedoGrouRemovePlayItem {
            get {
                return ResourceManager.GetString("undoRedoGrouRemovePlayItem", resourceCulture);
            }
        }
        
        public static string undoRedoMoveButton {
            get {
                return ResourceManager.GetString("undoRedoMoveButton", resourceCulture);
            }
        }
        
        public static string undoRedoRemoveButton {
            get {
                return ResourceManager.GetString("undoRedoRemoveButton", resourceCulture);
            }
        }
        
        public static string undoRedoRemoveButtonLink {
            get {
                return ResourceManager.GetString("undoRedoRemoveButtonLink", resourceCulture);
            }
        }
        
        public static string undoRedoRemovePage {
            get {
                return ResourceManager.GetString("undoRedoRemovePage", resourceCulture);
            }
        }
        
        public static string undoRedoRemovePlayItem {
            get {
                return ResourceManager.GetString("undoRedoRemovePlayItem", resourceCulture);
            }
        }
        
        public static string UserButtonMode_Dependent {
            get {
                return ResourceManager.GetString("UserButtonMode_Dependent", resourceCulture);
            }
        }
        
        public static string UserButtonMode_Independent {
            get {
                return ResourceManager.GetString("UserButtonMode_Independent", resourceCulture);
            }
        }
    }
}
