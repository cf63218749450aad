// Stands in for the third-party MyTimePicker.TimePicker control used by EmployeeAvailabilityDetailView and
// BreakManualEntryView: a time-of-day editor, here a DateTimePicker in hours and minutes with up/down buttons.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyTimePicker
{
    public class TimePicker : UserControl
    {
        private readonly DateTimePicker picker = new DateTimePicker();
        private bool settingValue;

        public TimePicker()
        {
            picker.Format = DateTimePickerFormat.Custom;
            picker.CustomFormat = "HH:mm";
            picker.ShowUpDown = true;
            picker.Dock = DockStyle.Fill;
            picker.Value = DateTime.Today;
            picker.ValueChanged += Picker_ValueChanged;
            Controls.Add(picker);
        }

        /// <summary>Raised when the user changes the time, not when Value is set in code.</summary>
        public event EventHandler ValueChanged;

        /// <summary>The time of day shown.</summary>
        public TimeSpan Value
        {
            get { return picker.Value.TimeOfDay; }
            set
            {
                settingValue = true;
                try
                {
                    picker.Value = picker.Value.Date.Add(value);
                }
                finally
                {
                    settingValue = false;
                }
            }
        }

        public Color ButtonColor { get; set; }

        public Color SelectedColor { get; set; }

        public Color SeparatorColor { get; set; }

        public Keys KeyToHidePicker { get; set; }

        private void Picker_ValueChanged(object sender, EventArgs e)
        {
            if (!settingValue && ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }
    }
}
