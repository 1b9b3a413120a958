/*
 * Shows a scrollable list of twelve instrument categories and opens the matching detail form so
 * the user can create a new instrument. It also offers a static factory that builds the same
 * detail form for an existing instrument. The constructor gives each list item an image and a form
 * Type. The designer wires every item's Tapped event to liItem_Click, which builds the form
 * through the reflection helper, shows it modally and, on OK, keeps the result in _newInstrument.
 * The static CreateCreationForm maps the instrument's Category to the same form types and reuses
 * that helper.
 */
using System;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using System.Reflection;
using DRADETO.UI.Documenting.Common;


namespace DRADETO.UI.Documenting.Instrument.Creation
{
    public partial class CategoryForm : ucForm
    {
        #region ** Declaration **

        /// <summary>
        /// Holds the instrument returned by the last category dialog closed with OK. It stays null
        /// until then, and this class never clears it.
        /// </summary>
        private TInstrument _newInstrument;

        #endregion ** Declaration **

        #region ** Construct **

        public CategoryForm()
        {
            InitializeComponent();
            // SuspendLayout and ResumeLayout(false) bracket the image and binding assignments so
            // the list items are not laid out again after each one.
            SuspendLayout();

            liRTD.HeadImage = ImagesManager.RTD;
            liTC.HeadImage = ImagesManager.TC;
            liThermistor.HeadImage = ImagesManager.Thermistor;
            liTransmitter.HeadImage = ImagesManager.Transmitter;
            liSwitch.HeadImage = ImagesManager.Switch;
            liLiquidInGlassThermometer.HeadImage = ImagesManager.LiquidInGlassThermometer;
            liTemperatureController.HeadImage = ImagesManager.TemperatureController;
            liBimetallicThermometer.HeadImage = ImagesManager.BimetallicThermometer;
            liFilledSystemThermometer.HeadImage = ImagesManager.FilledSystemThermometer;
            liThermometersForTransformerWindings.HeadImage = ImagesManager.ThermometersForTransformerWindings;
            liSurfaceThermometer.HeadImage = ImagesManager.SurfaceThermometer;
            liDigitalThermometer.HeadImage = ImagesManager.DigitalThermometer;

            // liItem_Click reads the Type stored in BindingObject to choose the form to build.
            // Each of these types needs a public (string, TInstrument, CreationMode, string)
            // constructor, or tapping the item silently does nothing.
            liRTD.BindingObject = typeof(RTDForm);
            liTC.BindingObject = typeof(TCForm);
            liThermistor.BindingObject = typeof(ThermistorForm);
            liTransmitter.BindingObject = typeof(TransmitterForm);
            liSwitch.BindingObject = typeof(SwitchForm);
            liLiquidInGlassThermometer.BindingObject = typeof(LiquidInGlassThermometerForm);
            liTemperatureController.BindingObject = typeof(TemperatureControllerForm);
            liBimetallicThermometer.BindingObject = typeof(BimetallicThermometerForm);
            liFilledSystemThermometer.BindingObject = typeof(FilledSystemThermometerForm);
            liThermometersForTransformerWindings.BindingObject = typeof(ThermometersForTransformerWindingsForm);
            liSurfaceThermometer.BindingObject = typeof(SurfaceThermometerForm);
            liDigitalThermometer.BindingObject = typeof(DigitalThermometerForm);

            ResumeLayout(false);
        }

        #endregion ** Construct **

        #region ** Properties **

        /// <summary>
        /// The caller reads this after this form returns DialogResult.OK; it is null if no category
        /// dialog was confirmed.
        /// </summary>
        public TInstrument NewInstrument { get { return _newInstrument; } }

        #endregion ** Properties **

        #region ** Methods **

        #region ** Public **

        /// <summary>
        /// Maps instrument.Category to a detail form type and a localization keyword; for example,
        /// InstrumentCategory.TC gives TCForm and the text found for DRADETO_Task_Instrument_TC. A
        /// null instrument throws NullReferenceException at the switch. The method returns null for
        /// a category the switch does not list, or when the form type lacks the expected
        /// constructor.
        /// </summary>
        public static InstrumentInfoForm CreateCreationForm(TInstrument instrument, CreationMode mode)
        {
            Type formType = null;
            string title = null;

            switch (instrument.Category)
            {
                case InstrumentCategory.RTD:
                    formType = typeof(RTDForm);
                    title = "DRADETO_Task_Instrument_RTD";
                    break;
                case InstrumentCategory.TC:
                    formType = typeof(TCForm);
                    title = "DRADETO_Task_Instrument_TC";
                    break;
                case InstrumentCategory.Thermistor:
                    formType = typeof(ThermistorForm);
                    title = "DRADETO_Task_Instrument_Thermistor";
                    break;
                case InstrumentCategory.Transmitter:
                    formType = typeof(TransmitterForm);
                    title = "DRADETO_Task_Instrument_Transmitter";
                    break;
                case InstrumentCategory.Switch:
                    formType = typeof(SwitchForm);
                    title = "DRADETO_Task_Instrument_Switch";
                    break;
                case InstrumentCategory.LiquidInGlassThermometer:
                    formType = typeof(LiquidInGlassThermometerForm);
                    title = "DRADETO_Task_Instrument_LiquidInGlassThermometer";
                    break;
                case InstrumentCategory.TemperatureController:
                    formType = typeof(TemperatureControllerForm);
                    title = "DRADETO_Task_Instrument_TemperatureController";
                    break;
                case InstrumentCategory.BimetallicThermometer:
                    formType = typeof(BimetallicThermometerForm);
                    title = "DRADETO_Task_Instrument_BimetallicThermometer";
                    break;
                case InstrumentCategory.FilledSystemThermometer:
                    formType = typeof(FilledSystemThermometerForm);
                    title = "DRADETO_Task_Instrument_FilledSystemThermometer";
                    break;
                case InstrumentCategory.ThermometersForTransformerWindings:
                    formType = typeof(ThermometersForTransformerWindingsForm);
                    title = "DRADETO_Task_Instrument_ThermometersForTransformerWindings";
                    break;
                case InstrumentCategory.SurfaceThermometer:
                    formType = typeof(SurfaceThermometerForm);
                    title = "DRADETO_Task_Instrument_SurfaceThermometer";
                    break;
                case InstrumentCategory.DigitalThermometer:
                    formType = typeof(DigitalThermometerForm);
                    title = "DRADETO_Task_Instrument_DigitalThermometer";
                    break;
            }

            // Every case sets both values together, so this check fails only when no case matched.
            if (formType != null && title != null)
            {
                // Unlike the list-item path, this passes the instrument and its Name as the task
                // name, and afterwards also sets RefInstrument on the built form.
                InstrumentInfoForm form = CreateCreationForm(formType, StringsManager.GetString(title), instrument, mode, instrument.Name);

                if (form != null)
                {
                    form.RefInstrument = instrument;
                    return form;
                }
            }

            return null;
        }

        #endregion ** Public **

        #region ** Private **

        private static InstrumentInfoForm CreateCreationForm(Type formType, string title, TInstrument instrument, CreationMode mode, string taskName)
        {
            // Looks for a public instance constructor taking exactly (string title, TInstrument,
            // CreationMode, string taskName). If the type has none, c is null and the method
            // returns null instead of throwing.
            ConstructorInfo c = formType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(string), typeof(TInstrument), typeof(CreationMode), typeof(string) }, null);
            if (c != null)
            {
                // The as cast gives null if the constructed object is not an InstrumentInfoForm.
                // An exception thrown inside the constructor reaches the caller wrapped in
                // TargetInvocationException.
                InstrumentInfoForm form = c.Invoke(new object[] { title, instrument, mode, taskName }) as InstrumentInfoForm;
                return form;
            }
            return null;
        }

        #endregion ** Private **

        #region ** Actions **

        /// <summary>
        /// Shared handler for all twelve list items. It passes the item's displayed HeadText as the
        /// title, a null instrument, CreationMode.New and an empty task name, so the detail form
        /// starts blank.
        /// </summary>
        private void liItem_Click(object sender, EventArgs e)
        {
            ucListItem liItem = sender as ucListItem;

            if (liItem != null)
            {
                Type formType = liItem.BindingObject as Type;

                if (formType != null)
                {
                    InstrumentInfoForm form = CreateCreationForm(formType, liItem.HeadText, null, CreationMode.New, string.Empty);

                    if (form != null)
                    {
                        // Only an OK result copies the created instrument and sets this form's
                        // DialogResult to OK, which closes this form when it was shown with
                        // ShowDialog. Any other result leaves this form open for another choice.
                        if (DialogResult.OK == form.ShowDialog())
                        {
                            _newInstrument = form.RefInstrument;
                            this.DialogResult = DialogResult.OK;
                        }

                        // A form shown with ShowDialog is not disposed when it closes, so the
                        // detail form is disposed here after its RefInstrument has been read.
                        form.Dispose();
                    }
                }
            }
        }

        #endregion ** Actions **

        #endregion ** Methods **
    }
}
