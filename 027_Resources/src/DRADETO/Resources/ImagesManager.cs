/*
 * Hands out named images through static properties, each of which calls Get with a key and a pixel
 * size. Get looks the key up in one shared dictionary. On a miss it makes a new Bitmap of that
 * size, stores it and returns it, so every later read of the same property returns that same
 * object. Each lookup holds a lock, so reads from several threads still create only one image per
 * key. Nothing is ever removed, so the images live as long as the process and belong to the cache,
 * not to the caller.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DRADETO.Resources
{
    /// <summary>
    /// The images of the screens. The art is missing, so each is a blank (transparent) placeholder of
    /// the size its place wants; each is made once and the same instance is given on every read, so
    /// callers may compare them.
    /// </summary>
    public static class ImagesManager
    {
        /// <summary>
        /// Maps each key to its image. It is static and only Get touches it, always under its own
        /// lock, since Dictionary is not safe for concurrent writes.
        /// </summary>
        private static readonly Dictionary<string, Image> cache = new Dictionary<string, Image>();

        /// <summary>
        /// Returns the cached image for name, creating it on first use. The size only counts on
        /// that first call: if the same name were later asked for with another width or height, the
        /// bitmap of the first size would still come back. Width and height must be positive, or
        /// Bitmap throws; every size passed in this class is.
        /// </summary>
        private static Image Get(string name, int width, int height)
        {
            // The check and the insert must happen under one lock. Without it, two threads could
            // both miss, both build a bitmap and hand out two different objects for one key.
            lock (cache)
            {
                Image image;
                if (!cache.TryGetValue(name, out image))
                {
                    // A Bitmap made from a width and a height alone holds no drawn content. For
                    // example, Get("Add", 48, 48) on its first call yields a new 48 by 48 image.
                    image = new Bitmap(width, height);
                    // The key was just found missing, so this assignment only ever adds an entry
                    // and never replaces an image someone already holds.
                    cache[name] = image;
                }
                // Callers share this instance, so disposing it or drawing on it changes what every
                // other reader of the same key gets.
                return image;
            }
        }

        /// <summary>
        /// Frames of the busy animation.
        /// </summary>
        public static Image[] Loadings
        {
            // Builds a new array on every read, but its elements come from the cache. Two reads
            // therefore give different arrays holding the same eight image objects, and replacing
            // an element of a returned array does not touch the cache.
            get
            {
                Image[] frames = new Image[8];
                for (int i = 0; i < frames.Length; i++)
                {
                    // Keys run from "Loadings0" to "Loadings7". For i = 3 the key is "Loadings3",
                    // a 48 by 48 image, and the frames keep the index order.
                    frames[i] = Get("Loadings" + i, 48, 48);
                }
                return frames;
            }
        }

        /// <summary>
        /// Images of the SDC tool bar.
        /// </summary>
        public static class SDC
        {
            /// <summary>
            /// The "SDC." prefix keeps these keys apart from the top-level ones, so a top-level
            /// property with the same short name would still get its own image. All four are 48 by
            /// 48.
            /// </summary>
            public static Image CommStatus { get { return Get("SDC.CommStatus", 48, 48); } }
            public static Image DeviceStatus { get { return Get("SDC.DeviceStatus", 48, 48); } }
            public static Image Help { get { return Get("SDC.Help", 48, 48); } }
            public static Image TemperatureRef { get { return Get("SDC.TemperatureRef", 48, 48); } }
        }

        /// <summary>
        /// Each property passes its own name as the key, which keeps keys unique as long as
        /// property names are. A new property must use a key no other property uses, or it would
        /// share that image and its first size.
        /// </summary>
        public static Image Add { get { return Get("Add", 48, 48); } }
        /// <summary>
        /// Not square: 100 wide and 24 high. Width comes first in every Get call, in the Bitmap
        /// constructor's order.
        /// </summary>
        public static Image Arrows { get { return Get("Arrows", 100, 24); } }
        public static Image Associated { get { return Get("Associated", 24, 24); } }
        public static Image AutoStep_NextStep { get { return Get("AutoStep_NextStep", 48, 48); } }
        public static Image AutoStep_PrevStep { get { return Get("AutoStep_PrevStep", 48, 48); } }
        public static Image AutoTest { get { return Get("AutoTest", 48, 48); } }
        /// <summary>
        /// One of the 300 by 200 images. The others of this size are IntRefSelfCalMessage and the
        /// four TemperatureFieldCalibration_ images further down.
        /// </summary>
        public static Image AxialHomogeneityCalMessage { get { return Get("AxialHomogeneityCalMessage", 300, 200); } }
        public static Image Back { get { return Get("Back", 48, 48); } }
        public static Image BimetalOrFilledsystem_CH1 { get { return Get("BimetalOrFilledsystem_CH1", 48, 48); } }
        public static Image BimetalOrFilledsystem_CH2 { get { return Get("BimetalOrFilledsystem_CH2", 48, 48); } }
        public static Image BimetallicThermometer { get { return Get("BimetallicThermometer", 48, 48); } }
        /// <summary>
        /// 24 by 24, the same size as NetworkIcon and WifiIcon further down.
        /// </summary>
        public static Image BlueToothIcon { get { return Get("BlueToothIcon", 24, 24); } }
        public static Image BrightnessHigh { get { return Get("BrightnessHigh", 48, 48); } }
        public static Image BrightnessLow { get { return Get("BrightnessLow", 48, 48); } }
        public static Image Cancel { get { return Get("Cancel", 48, 48); } }
        public static Image CancelDownloading { get { return Get("CancelDownloading", 48, 48); } }
        public static Image CancelZero { get { return Get("CancelZero", 48, 48); } }
        public static Image Candidate_Close { get { return Get("Candidate_Close", 24, 24); } }
        /// <summary>
        /// The Ch_ images are 32 by 32, except the _Small forms such as Ch_CJC_Small, which are 24
        /// by 24.
        /// </summary>
        public static Image Ch_Attached { get { return Get("Ch_Attached", 32, 32); } }
        public static Image Ch_CH1 { get { return Get("Ch_CH1", 32, 32); } }
        public static Image Ch_CH12_H { get { return Get("Ch_CH12_H", 32, 32); } }
        public static Image Ch_CH1_Item { get { return Get("Ch_CH1_Item", 32, 32); } }
        public static Image Ch_CH2 { get { return Get("Ch_CH2", 32, 32); } }
        public static Image Ch_CH2_Item { get { return Get("Ch_CH2_Item", 32, 32); } }
        public static Image Ch_CJC { get { return Get("Ch_CJC", 32, 32); } }
        /// <summary>
        /// This is a separate key from Ch_CJC, so the two sizes never collide in the cache even
        /// though the names share a stem.
        /// </summary>
        public static Image Ch_CJC_Small { get { return Get("Ch_CJC_Small", 24, 24); } }
        public static Image Ch_Ext_Item { get { return Get("Ch_Ext_Item", 32, 32); } }
        public static Image Ch_First_Item { get { return Get("Ch_First_Item", 32, 32); } }
        public static Image Ch_Hart { get { return Get("Ch_Hart", 32, 32); } }
        public static Image Ch_Int_Item { get { return Get("Ch_Int_Item", 32, 32); } }
        public static Image Ch_OhmIn { get { return Get("Ch_OhmIn", 32, 32); } }
        public static Image Ch_RTDIn { get { return Get("Ch_RTDIn", 32, 32); } }
        public static Image Ch_RTDIn_Small { get { return Get("Ch_RTDIn_Small", 24, 24); } }
        public static Image Ch_Second_Item { get { return Get("Ch_Second_Item", 32, 32); } }
        public static Image Ch_Switch { get { return Get("Ch_Switch", 32, 32); } }
        public static Image Ch_TCIn { get { return Get("Ch_TCIn", 32, 32); } }
        public static Image Ch_TCIn_Small { get { return Get("Ch_TCIn_Small", 24, 24); } }
        public static Image Ch_UnAttached { get { return Get("Ch_UnAttached", 32, 32); } }
        public static Image Ch_VIn { get { return Get("Ch_VIn", 32, 32); } }
        public static Image Ch_mAIn { get { return Get("Ch_mAIn", 32, 32); } }
        public static Image Ch_mVIn { get { return Get("Ch_mVIn", 32, 32); } }
        /// <summary>
        /// The CheckBox_, List_ and Radio_ checked and unchecked pairs are all 24 by 24, so the two
        /// images of each pair have the same size.
        /// </summary>
        public static Image CheckBox_Checked { get { return Get("CheckBox_Checked", 24, 24); } }
        public static Image CheckBox_UnChecked { get { return Get("CheckBox_UnChecked", 24, 24); } }
        /// <summary>
        /// The CloudService_ images differ in size: Follow and UnFollow are 64 by 64, Logo is 160
        /// by 48 and QrCode is 150 by 150.
        /// </summary>
        public static Image CloudService_Follow { get { return Get("CloudService_Follow", 64, 64); } }
        public static Image CloudService_Logo { get { return Get("CloudService_Logo", 160, 48); } }
        public static Image CloudService_QrCode { get { return Get("CloudService_QrCode", 150, 150); } }
        public static Image CloudService_UnFollow { get { return Get("CloudService_UnFollow", 64, 64); } }
        public static Image CloudServices { get { return Get("CloudServices", 64, 64); } }
        public static Image ControlCurveDown { get { return Get("ControlCurveDown", 24, 24); } }
        public static Image ControlCurveUp { get { return Get("ControlCurveUp", 24, 24); } }
        public static Image CountDown { get { return Get("CountDown", 24, 24); } }
        public static Image CycleTimes { get { return Get("CycleTimes", 24, 24); } }
        /// <summary>
        /// A thin strip, 400 wide and 2 high. GradientHLine below has the same size, and
        /// GradientVLine swaps it to 2 by 300.
        /// </summary>
        public static Image DashLine { get { return Get("DashLine", 400, 2); } }
        public static Image Decrease { get { return Get("Decrease", 48, 48); } }
        public static Image DetailArrow { get { return Get("DetailArrow", 24, 24); } }
        /// <summary>
        /// 64 by 64, like Maintenance, PowerQuality, StepTest, ThermalCalculator,
        /// TemperatureControlDataLogging, CloudServices and every Setup_ image.
        /// </summary>
        public static Image Diagnosis { get { return Get("Diagnosis", 64, 64); } }
        public static Image DigitalThermometer { get { return Get("DigitalThermometer", 48, 48); } }
        public static Image Digital_CH1 { get { return Get("Digital_CH1", 48, 48); } }
        public static Image Digital_CH2 { get { return Get("Digital_CH2", 48, 48); } }
        public static Image DownArrow { get { return Get("DownArrow", 24, 24); } }
        public static Image Download { get { return Get("Download", 48, 48); } }
        public static Image Edit { get { return Get("Edit", 48, 48); } }
        public static Image Export { get { return Get("Export", 48, 48); } }
        public static Image Fail { get { return Get("Fail", 24, 24); } }
        /// <summary>
        /// The File_ images are all 48 by 48. Each has its own key, so File_Delete and
        /// File_DeleteMgr are distinct objects.
        /// </summary>
        public static Image File_Add { get { return Get("File_Add", 48, 48); } }
        public static Image File_Copy { get { return Get("File_Copy", 48, 48); } }
        public static Image File_Delete { get { return Get("File_Delete", 48, 48); } }
        public static Image File_DeleteMgr { get { return Get("File_DeleteMgr", 48, 48); } }
        public static Image File_Open { get { return Get("File_Open", 48, 48); } }
        public static Image File_Save { get { return Get("File_Save", 48, 48); } }
        public static Image File_SelectAll { get { return Get("File_SelectAll", 48, 48); } }
        public static Image File_UnSelectAll { get { return Get("File_UnSelectAll", 48, 48); } }
        public static Image FilledSystemThermometer { get { return Get("FilledSystemThermometer", 48, 48); } }
        public static Image Forward { get { return Get("Forward", 48, 48); } }
        public static Image GradientHLine { get { return Get("GradientHLine", 400, 2); } }
        /// <summary>
        /// 2 wide by 300 high: the order of the arguments, not the name, decides which side is
        /// long.
        /// </summary>
        public static Image GradientVLine { get { return Get("GradientVLine", 2, 300); } }
        public static Image GraphicView { get { return Get("GraphicView", 48, 48); } }
        /// <summary>
        /// HeatingRods_1 and HeatingRods_2 share the size 200 by 40, but they are two keys and so
        /// two objects.
        /// </summary>
        public static Image HeatingRods_1 { get { return Get("HeatingRods_1", 200, 40); } }
        public static Image HeatingRods_2 { get { return Get("HeatingRods_2", 200, 40); } }
        /// <summary>
        /// The tallest image in the class, 240 wide by 320 high.
        /// </summary>
        public static Image HeatingStove { get { return Get("HeatingStove", 240, 320); } }
        public static Image Home { get { return Get("Home", 48, 48); } }
        public static Image Install { get { return Get("Install", 48, 48); } }
        public static Image IntRefSelfCalMessage { get { return Get("IntRefSelfCalMessage", 300, 200); } }
        public static Image ItemChecked { get { return Get("ItemChecked", 24, 24); } }
        public static Image LiquidInGlassThermometer { get { return Get("LiquidInGlassThermometer", 48, 48); } }
        public static Image List_Checked { get { return Get("List_Checked", 24, 24); } }
        public static Image List_UnChecked { get { return Get("List_UnChecked", 24, 24); } }
        /// <summary>
        /// The MainScreen_ images are 32 by 32, like the Ch_ images, yet MainScreen_CH_Attached and
        /// Ch_Attached are different keys and so different objects.
        /// </summary>
        public static Image MainScreen_CH_Attached { get { return Get("MainScreen_CH_Attached", 32, 32); } }
        public static Image MainScreen_CH_UnAttached { get { return Get("MainScreen_CH_UnAttached", 32, 32); } }
        public static Image MainScreen_SetPoint { get { return Get("MainScreen_SetPoint", 32, 32); } }
        public static Image MainScreen_Stabled { get { return Get("MainScreen_Stabled", 32, 32); } }
        public static Image MainScreen_SwitchClosed { get { return Get("MainScreen_SwitchClosed", 32, 32); } }
        public static Image MainScreen_SwitchClosedAction { get { return Get("MainScreen_SwitchClosedAction", 32, 32); } }
        public static Image MainScreen_SwitchOpen { get { return Get("MainScreen_SwitchOpen", 32, 32); } }
        public static Image MainScreen_SwitchOpenAction { get { return Get("MainScreen_SwitchOpenAction", 32, 32); } }
        public static Image MainScreen_Tools { get { return Get("MainScreen_Tools", 32, 32); } }
        public static Image Maintenance { get { return Get("Maintenance", 64, 64); } }
        /// <summary>
        /// The Menu_ images are all 48 by 48, so paired keys such as Menu_FuncStart and
        /// Menu_FuncStop have one size.
        /// </summary>
        public static Image Menu_Collapse { get { return Get("Menu_Collapse", 48, 48); } }
        public static Image Menu_FuncStart { get { return Get("Menu_FuncStart", 48, 48); } }
        public static Image Menu_FuncStop { get { return Get("Menu_FuncStop", 48, 48); } }
        public static Image Menu_HartCommunicator { get { return Get("Menu_HartCommunicator", 48, 48); } }
        public static Image Menu_Hide { get { return Get("Menu_Hide", 48, 48); } }
        public static Image Menu_MinMaxStart { get { return Get("Menu_MinMaxStart", 48, 48); } }
        public static Image Menu_MinMaxStop { get { return Get("Menu_MinMaxStop", 48, 48); } }
        public static Image Menu_Process { get { return Get("Menu_Process", 48, 48); } }
        public static Image Menu_ScaleStart { get { return Get("Menu_ScaleStart", 48, 48); } }
        public static Image Menu_ScaleStop { get { return Get("Menu_ScaleStop", 48, 48); } }
        public static Image Menu_Search { get { return Get("Menu_Search", 48, 48); } }
        public static Image Menu_Service { get { return Get("Menu_Service", 48, 48); } }
        public static Image Menu_Settings { get { return Get("Menu_Settings", 48, 48); } }
        public static Image Menu_Zero { get { return Get("Menu_Zero", 48, 48); } }
        public static Image MoreSettings { get { return Get("MoreSettings", 48, 48); } }
        public static Image NetworkIcon { get { return Get("NetworkIcon", 24, 24); } }
        public static Image NextPoint { get { return Get("NextPoint", 48, 48); } }
        public static Image Ok { get { return Get("Ok", 48, 48); } }
        public static Image PageDown { get { return Get("PageDown", 48, 48); } }
        public static Image PageUp { get { return Get("PageUp", 48, 48); } }
        /// <summary>
        /// Pass is 24 by 24, while its neighbours Pause and PrevPoint are 48 by 48.
        /// </summary>
        public static Image Pass { get { return Get("Pass", 24, 24); } }
        public static Image Pause { get { return Get("Pause", 48, 48); } }
        public static Image PowerQuality { get { return Get("PowerQuality", 64, 64); } }
        public static Image PrevPoint { get { return Get("PrevPoint", 48, 48); } }
        public static Image RTD { get { return Get("RTD", 48, 48); } }
        public static Image RTD_Both { get { return Get("RTD_Both", 48, 48); } }
        public static Image RTD_CH1 { get { return Get("RTD_CH1", 48, 48); } }
        public static Image RTD_CH2 { get { return Get("RTD_CH2", 48, 48); } }
        public static Image Radio_Checked { get { return Get("Radio_Checked", 24, 24); } }
        public static Image Radio_UnChecked { get { return Get("Radio_UnChecked", 24, 24); } }
        public static Image Refresh { get { return Get("Refresh", 48, 48); } }
        public static Image Reset { get { return Get("Reset", 48, 48); } }
        public static Image Restart { get { return Get("Restart", 48, 48); } }
        public static Image Restore { get { return Get("Restore", 48, 48); } }
        public static Image RestoreToDefault { get { return Get("RestoreToDefault", 48, 48); } }
        public static Image ResultView { get { return Get("ResultView", 48, 48); } }
        public static Image RoundButton { get { return Get("RoundButton", 48, 48); } }
        public static Image RoundButton_Active { get { return Get("RoundButton_Active", 48, 48); } }
        public static Image Search { get { return Get("Search", 48, 48); } }
        public static Image Send { get { return Get("Send", 48, 48); } }
        public static Image SetpointLimited { get { return Get("SetpointLimited", 24, 24); } }
        public static Image Setting { get { return Get("Setting", 48, 48); } }
        /// <summary>
        /// Every Setup_ image is 64 by 64. Because the key is the property name, Setup_Service and
        /// Menu_Service are unrelated entries.
        /// </summary>
        public static Image Setup_Brightness { get { return Get("Setup_Brightness", 64, 64); } }
        public static Image Setup_Communication { get { return Get("Setup_Communication", 64, 64); } }
        public static Image Setup_CustomLanguage { get { return Get("Setup_CustomLanguage", 64, 64); } }
        public static Image Setup_DataSafe { get { return Get("Setup_DataSafe", 64, 64); } }
        public static Image Setup_DateTime { get { return Get("Setup_DateTime", 64, 64); } }
        public static Image Setup_HeatBlock { get { return Get("Setup_HeatBlock", 64, 64); } }
        public static Image Setup_Language { get { return Get("Setup_Language", 64, 64); } }
        public static Image Setup_Personalization { get { return Get("Setup_Personalization", 64, 64); } }
        public static Image Setup_PowerGrid { get { return Get("Setup_PowerGrid", 64, 64); } }
        public static Image Setup_ScreenSaver { get { return Get("Setup_ScreenSaver", 64, 64); } }
        public static Image Setup_SensorLib { get { return Get("Setup_SensorLib", 64, 64); } }
        public static Image Setup_Service { get { return Get("Setup_Service", 64, 64); } }
        public static Image Setup_Sound { get { return Get("Setup_Sound", 64, 64); } }
        public static Image Setup_SystemInfo { get { return Get("Setup_SystemInfo", 64, 64); } }
        public static Image Setup_TemperatureUnit { get { return Get("Setup_TemperatureUnit", 64, 64); } }
        public static Image Setup_Theme { get { return Get("Setup_Theme", 64, 64); } }
        /// <summary>
        /// The five Signal images, from SignalNone to SignalVeryGood, are all 24 by 24.
        /// </summary>
        public static Image SignalGood { get { return Get("SignalGood", 24, 24); } }
        public static Image SignalLow { get { return Get("SignalLow", 24, 24); } }
        public static Image SignalNone { get { return Get("SignalNone", 24, 24); } }
        public static Image SignalVeryGood { get { return Get("SignalVeryGood", 24, 24); } }
        public static Image SignalVeryLow { get { return Get("SignalVeryLow", 24, 24); } }
        public static Image SkipPoint { get { return Get("SkipPoint", 48, 48); } }
        public static Image SmartDiagnosis_Error { get { return Get("SmartDiagnosis_Error", 24, 24); } }
        public static Image SmartDiagnosis_Warning { get { return Get("SmartDiagnosis_Warning", 24, 24); } }
        /// <summary>
        /// SpinDown and SpinUp, like DownArrow and UpArrow, are 24 by 24.
        /// </summary>
        public static Image SpinDown { get { return Get("SpinDown", 24, 24); } }
        public static Image SpinUp { get { return Get("SpinUp", 24, 24); } }
        public static Image Star { get { return Get("Star", 24, 24); } }
        public static Image Start { get { return Get("Start", 48, 48); } }
        /// <summary>
        /// StatusBar_Cloud and StatusBar_CloudError are 24 by 24, while CloudServices is 64 by 64.
        /// </summary>
        public static Image StatusBar_Cloud { get { return Get("StatusBar_Cloud", 24, 24); } }
        public static Image StatusBar_CloudError { get { return Get("StatusBar_CloudError", 24, 24); } }
        public static Image StepTest { get { return Get("StepTest", 64, 64); } }
        public static Image Stop { get { return Get("Stop", 48, 48); } }
        /// <summary>
        /// Stroke_UpDown and Stroke_UpDown1 are two keys, and so two separate images of the same 24
        /// by 24 size.
        /// </summary>
        public static Image Stroke_Up { get { return Get("Stroke_Up", 24, 24); } }
        public static Image Stroke_UpDown { get { return Get("Stroke_UpDown", 24, 24); } }
        public static Image Stroke_UpDown1 { get { return Get("Stroke_UpDown1", 24, 24); } }
        public static Image SurfaceThermometer { get { return Get("SurfaceThermometer", 48, 48); } }
        public static Image Switch { get { return Get("Switch", 48, 48); } }
        /// <summary>
        /// Switch_CH1 and Switch_CH2 are apart from Ch_Switch and the MainScreen_Switch images:
        /// they use different keys and are 48 by 48 rather than 32 by 32.
        /// </summary>
        public static Image Switch_CH1 { get { return Get("Switch_CH1", 48, 48); } }
        public static Image Switch_CH2 { get { return Get("Switch_CH2", 48, 48); } }
        /// <summary>
        /// The TC, RTD and Thermistor families each have a plain, a _Both, a _CH1 and a _CH2 image,
        /// all 48 by 48.
        /// </summary>
        public static Image TC { get { return Get("TC", 48, 48); } }
        public static Image TC_Both { get { return Get("TC_Both", 48, 48); } }
        public static Image TC_CH1 { get { return Get("TC_CH1", 48, 48); } }
        public static Image TC_CH2 { get { return Get("TC_CH2", 48, 48); } }
        public static Image TableView { get { return Get("TableView", 48, 48); } }
        /// <summary>
        /// Task_NotPassed and Task_Passed are 24 by 24, the same size as Pass and Fail but stored
        /// under their own keys.
        /// </summary>
        public static Image Task_NotPassed { get { return Get("Task_NotPassed", 24, 24); } }
        public static Image Task_Passed { get { return Get("Task_Passed", 24, 24); } }
        public static Image TemperatureControlDataLogging { get { return Get("TemperatureControlDataLogging", 64, 64); } }
        public static Image TemperatureController { get { return Get("TemperatureController", 48, 48); } }
        public static Image TemperatureController_CH1 { get { return Get("TemperatureController_CH1", 48, 48); } }
        public static Image TemperatureController_CH2 { get { return Get("TemperatureController_CH2", 48, 48); } }
        /// <summary>
        /// The four TemperatureFieldCalibration_ images are 300 by 200, like the other Message
        /// images.
        /// </summary>
        public static Image TemperatureFieldCalibration_PhaseOneMessage { get { return Get("TemperatureFieldCalibration_PhaseOneMessage", 300, 200); } }
        public static Image TemperatureFieldCalibration_PhaseTwoMessage { get { return Get("TemperatureFieldCalibration_PhaseTwoMessage", 300, 200); } }
        public static Image TemperatureFieldCalibration_SensorLocation_High { get { return Get("TemperatureFieldCalibration_SensorLocation_High", 300, 200); } }
        public static Image TemperatureFieldCalibration_SensorLocation_Low { get { return Get("TemperatureFieldCalibration_SensorLocation_Low", 300, 200); } }
        public static Image ThermalCalculator { get { return Get("ThermalCalculator", 64, 64); } }
        public static Image Thermistor { get { return Get("Thermistor", 48, 48); } }
        public static Image Thermistor_Both { get { return Get("Thermistor_Both", 48, 48); } }
        public static Image Thermistor_CH1 { get { return Get("Thermistor_CH1", 48, 48); } }
        public static Image Thermistor_CH2 { get { return Get("Thermistor_CH2", 48, 48); } }
        /// <summary>
        /// 48 by 48 each. The plural ThermometersForTransformerWindings has its own key, apart from
        /// the two _CH images.
        /// </summary>
        public static Image ThermometerForTransformerWindings_CH1 { get { return Get("ThermometerForTransformerWindings_CH1", 48, 48); } }
        public static Image ThermometerForTransformerWindings_CH2 { get { return Get("ThermometerForTransformerWindings_CH2", 48, 48); } }
        public static Image ThermometersForTransformerWindings { get { return Get("ThermometersForTransformerWindings", 48, 48); } }
        public static Image Title_Search { get { return Get("Title_Search", 48, 48); } }
        public static Image Transmitter { get { return Get("Transmitter", 48, 48); } }
        /// <summary>
        /// The four Transmitter_ channel images, by V and mA, share the 48 by 48 size of
        /// Transmitter itself.
        /// </summary>
        public static Image Transmitter_CH1_V { get { return Get("Transmitter_CH1_V", 48, 48); } }
        public static Image Transmitter_CH1_mA { get { return Get("Transmitter_CH1_mA", 48, 48); } }
        public static Image Transmitter_CH2_V { get { return Get("Transmitter_CH2_V", 48, 48); } }
        public static Image Transmitter_CH2_mA { get { return Get("Transmitter_CH2_mA", 48, 48); } }
        /// <summary>
        /// Unknown is an ordinary key like the rest. Get has no fallback, so a name not yet seen
        /// gets a new image of its own rather than this one.
        /// </summary>
        public static Image Unknown { get { return Get("Unknown", 48, 48); } }
        public static Image UpArrow { get { return Get("UpArrow", 24, 24); } }
        public static Image Wait { get { return Get("Wait", 24, 24); } }
        /// <summary>
        /// Water_1 to Water_5 are five keys of one size, 130 by 40, each its own object.
        /// </summary>
        public static Image Water_1 { get { return Get("Water_1", 130, 40); } }
        public static Image Water_2 { get { return Get("Water_2", 130, 40); } }
        public static Image Water_3 { get { return Get("Water_3", 130, 40); } }
        public static Image Water_4 { get { return Get("Water_4", 130, 40); } }
        public static Image Water_5 { get { return Get("Water_5", 130, 40); } }
        public static Image WifiIcon { get { return Get("WifiIcon", 24, 24); } }
        /// <summary>
        /// Zero is 48 by 48 and distinct from Menu_Zero and CancelZero. As with every property
        /// here, the first read creates it and later reads return the same object.
        /// </summary>
        public static Image Zero { get { return Get("Zero", 48, 48); } }
    }
}
