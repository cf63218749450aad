using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Workforce.CEdge.Core;
using Workforce.CEdge.Services;
using Workforce.CEdge.Services.Commands;
using log4net;

namespace QuaveNo.Views
{
	/// <summary>
	/// Sign-in screen. What it prompts for and accepts depends on the kiosk's device type id. When
	/// waiting for a fingerprint, the OK button is ignored.
	/// </summary>
	public class ScreenSaver : UserControl
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(ScreenSaver));
		private Label lblMessage;
		private bool m_awaitingFingerprint;
		private TextBox txtCardNumber;
		private Keypad k;
		private IKioskController controller;
		private IContainer components = null;
		public ScreenSaver(IKioskController controller)
		{
			InitializeComponent();
			log.Debug("ScreenSaver constructor");
			if(controller == null)
				throw new ArgumentNullException("controller");

			this.controller = controller;

			k = new Keypad();
			m_awaitingFingerprint = false;
			this.Resize += new EventHandler(ScreenSaver_Resize);
			this.Disposed += new EventHandler(ScreenSaver_Disposed);
		}

		#region Window_Load and Resize

		private void ScreenSaver_Resize(object sender, EventArgs e)
		{
			// Before the control has a parent, it sizes the keypad against itself.
			Control container = this.Parent ?? this;
			k.Height = container.Height - 60;
			k.Width = container.Width / 2 - 25;
			if(this.Parent != null)
				k.Left = (this.Parent.Width / 2) - (k.Width / 2);
			else
				k.Left = (this.Width / 2) - (k.Width / 2);
		}

		private void ScreenSaver_Disposed(object sender, EventArgs e)
		{
			log.Debug("Screen saver Dispose");
			k.Dispose();
			controller = null;
		}

		private void ShowKeyPad()
		{
			log.Debug("ShowKeyPad");
			// Unlike the resize handler, this needs a parent. It is only called from Load, once
			// the control is placed.
			k.Height = this.Parent.Height - 60;
			k.Width = this.Parent.Width / 2 - 25;
			k.Parent = this;
			if(this.Parent != null)
				k.Left =  (this.Parent.Width / 2) - 187;
			else
				k.Left =  (this.Width / 2) - 187;
			k.Top = 65;
			k.BringToFront();
		}

		private void ScreenSaver_Load(object sender, EventArgs e)
		{
			log.Debug("ScreenSaver_Load");
			k.ButtonClick += Keypad_ButtonClick;
			k.CancelBtn += cancelClick;
			k.TxtChanged += keypadTxtChanged;
			k.btnOKPasswordChar(true);
			ShowKeyPad();
			SetUpLabels();
		}

		private void keypadTxtChanged(object sender, EventArgs e)
		{
		}

		private void SetUpLabels()
		{
			log.Debug("SetUpLabels");
			lblMessage.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
			switch(controller.Kiosk.DeviceType.Id)
			{
			case 1:
				lblMessage.Text = "Enter user number and select 'OK' to enter...";
				break;
			//Card only enabled
			case 2:
				k.deactivateButtons(true);
				lblMessage.Text = "Please swipe card to enter...";
				txtCardNumber.Enabled = true;
				// A zero-width text box stays focused and invisible, so it receives the swipe
				// reader's keystrokes. It is made visible first, as a hidden box cannot take focus.
				txtCardNumber.Width = 0;
				txtCardNumber.Visible = true;
				txtCardNumber.Focus();
				break;
			//Proxy Band only
			case 3:
				k.deactivateButtons(true);
				lblMessage.Text = "Scan proxy device to enter OR enter user number and select 'OK' to enter...";
				break;
			//Both Proxy Bands and Fingerprints enabled
			case 4:
				lblMessage.Text = "Swipe proxy device to enter OR enter user number and select 'OK' followed by placing finger on scanner to enter...";
				break;
			case 0:
			//Everything enabled (default)
			case 5:
			default:
				lblMessage.Text = "Enter user number and select 'OK' to enter...";
				break;
			}
		}

		/// <summary>
		/// Shows the unregistered-band message only on device types 3 and 4. Other types leave the
		/// label as it is.
		/// </summary>
		public void setInputReadLabels(string employeeNumber)
		{
			//Only use for devicetypes 3 or 4
			if(controller.Kiosk.DeviceType.Id == 3 || controller.Kiosk.DeviceType.Id == 4)				
			{
				lblMessage.ForeColor = Color.Red;
				lblMessage.Text = string.Format("{0} has not been registered. Please try using a different proximity band",employeeNumber);
			}
		}

		/// <summary>
		/// Called when the cancel button is clicked
		/// Resets the Control
		/// </summary>
		private void cancelClick(object sender, EventArgs e)
		{
			m_awaitingFingerprint = false;
			log.Debug("cancelClick");
			controller.Employee = null;
			SetUpLabels();
			// The keypad is re-enabled only when a fingerprint reader exists, because only
			// fingerprint kiosks disable it in OK.
			if(controller.fprdr != null)
			{
				controller.fprdr.Stop();
				k.activateButtons(true);
			}
		}


		/// <summary>
		/// Ensures card is a valid format prior to passing try passing to DB
		/// </summary>
		/// <param name="cardNumber">Card number input by user</param>
		private bool ValidateCardNumber(string cardNumber)
		{
			log.Debug("ValidateCardNumber");
			//Check for our format
			var cvcommand = IoC.Resolve<IsValidCardFormatCommand>();
			cvcommand.CardNumber = cardNumber;
			
			if(cvcommand.Execute().IsOk())
			{
				log.Debug("Validation Successful");
				//If valid we can move forward and check for employee
				return true;
			}
			log.Debug("Validation Unsuccessful");
			return false;
		}

		/// <summary>
		/// Called when the OK button is clicked
		/// Checks to see if the input matches a valid employee number
		/// and also checks employee's status.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Keypad_ButtonClick(object sender, EventArgs e)
		{
			log.Debug("Keypad_OKButtonClick");
			// While a fingerprint scan is pending, OK presses do nothing until cancel resets the
			// flag.
			if(!m_awaitingFingerprint)
			{
				//See if we have an employee with the corresponding number
				controller.Employee = controller.RetrieveEmployee(k.TextBoxValue.ToString());
				if(controller.Employee != null)
				{
					// Active and inactive employees may sign in; any other status is treated as
					// terminated.
					if(controller.Employee.EmployeeStatusCode == EmploymentStatus.Active ||
						controller.Employee.EmployeeStatusCode == EmploymentStatus.Inactive)
					{
						OK(controller.Employee);
					}
					else
					{
						log.Debug("Terminated employee");
						lblMessage.ForeColor = Color.Red;
						lblMessage.Text = "Login relates to a terminated employee, try again";
						k.ClearDisplay();
						controller.Employee = null;
						ResetCardNumber();
					}
				}
				else //Invalid user number
				{
					log.Debug("Invalid user number");
					lblMessage.ForeColor = Color.Red;
					lblMessage.Text = "Invalid user number, try again";
					k.ClearDisplay();
					ResetCardNumber();
				}
			}
		}

		public void OK(Employee employee)
		{
			log.Debug("OK");
			//Check device type - if finger print kiosk make sure it's the right finger
			m_awaitingFingerprint = false;
			// Device types 1 and 4 need a fingerprint after the user number, unless the employee
			// has an override.
			if(controller.Kiosk.DeviceType.Id == 1 || controller.Kiosk.DeviceType.Id == 4)
			{
				m_awaitingFingerprint = true;
				log.Debug("Checking for fingerprint");
				if(!controller.Employee.OverrideFingerprint)
				{
					lblMessage.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
					lblMessage.Text = string.Format("{0} scan your finger to enter...", controller.Employee.FirstName);
					controller.fprdr.Start();
					// The keypad is disabled during the scan. cancelClick turns it back on.
					k.deactivateButtons(false);
				}
				else
				{
					log.Debug("Fingerprint override enabled, bypassing check");
					LoginComplete();
				}
			}
			else
			{
				LoginComplete();
			}
		}

		public void LoginComplete()
		{
			// Access right 216 sends the user to the manager menu and skips the automatic message
			// check.
			bool isDutyManager = controller.SecurityManager.HasAccessTo(216);
			log.DebugFormat("LoginComplete - IsDutyManager? {0}", isDutyManager);
			if(isDutyManager)
			{
				controller.DisplayMenu(true);
			}
			else
			{
				// This stays true unless unread messages were shown, so only one of messages or
				// menu opens.
				var hasMessage = true;

				//If control is set to auto view inbox
				//Show urgent messages in inbox
				//(urgent messages will only display if there is at least one urgent message that hasn't been read)
				if(controller.Kiosk.AutoViewUnreadMessages)
				{
					if(controller.HasUnreadMessages())
					{
						controller.DisplayMessages();
						hasMessage = false;
					}
				}
				if(hasMessage) controller.DisplayMenu(false);
			}
		}

		private void ResetCardNumber()
		{
			txtCardNumber.Text = string.Empty;
			txtCardNumber.Focus();
		}

		private void txtCardNumber_TextChanged(object sender, EventArgs e)
		{
			log.Debug("txtCardNumber_TextChanged");
			k.TextBoxValue = txtCardNumber.Text;
			// Every keystroke from the reader triggers this. Lookup runs only once the text forms
			// a valid card format, so partial swipes are ignored.
			if(ValidateCardNumber(txtCardNumber.Text))
			{
				try
				{
					// ';' and '?' are removed before the lookup, so only the card number is
					// searched.
					controller.Employee = controller.RetrieveEmployee(StringUtilities.StripChars(txtCardNumber.Text, new []{';', '?'}));
					if(controller.Employee != null && controller.Employee.EmployeeStatusCode != EmploymentStatus.Active &&
						controller.Employee.EmployeeStatusCode != EmploymentStatus.Inactive)
					{
						// The same status check as the user number's.
						lblMessage.ForeColor = Color.Red;
						lblMessage.Text = "Login relates to a terminated employee, try again";
						controller.Employee = null;
						ResetCardNumber();
					}
					else if(controller.Employee != null)
					{
						// A card login goes straight to the menu, with no fingerprint step.
						controller.DisplayMenu(controller.SecurityManager.HasAccessTo(216));
					}
					else
					{
						lblMessage.ForeColor = Color.Red;
						lblMessage.Text = "This card has not been registered. Please try using a different card.";
						ResetCardNumber();
					}
				}
				catch
				{
					log.Debug("Error connecting to database");
					MessageBox.Show("Error connecting to database");
					ResetCardNumber();
				}
			}
		}

		public void changeLblMessage(string text)
		{
			lblMessage.Text = text;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.txtCardNumber = new TextBox();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.BackColor = Color.Transparent;
			this.lblMessage.Dock = DockStyle.Top;
			this.lblMessage.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lblMessage.ForeColor = SystemColors.WindowText;
			this.lblMessage.Location = new Point(0, 0);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size(794, 45);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// txtCardNumber
			// 
			this.txtCardNumber.Location = new Point(355, 76);
			this.txtCardNumber.Name = "txtCardNumber";
			this.txtCardNumber.Size = new Size(100, 21);
			this.txtCardNumber.TabIndex = 101;
			this.txtCardNumber.Visible = false;
			this.txtCardNumber.TextChanged += new EventHandler(this.txtCardNumber_TextChanged);
			// 
			// ScreenSaver
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoValidate = AutoValidate.EnablePreventFocusChange;
			this.BackColor = Color.White;
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.txtCardNumber);
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = SystemColors.Window;
			this.ImeMode = ImeMode.Off;
			this.Name = "ScreenSaver";
			this.Size = new Size(794, 397);
			this.Load += new EventHandler(this.ScreenSaver_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
