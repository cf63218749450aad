using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using log4net;
using Workforce.CEdge.Core;

namespace QuaveNo.Views
{
    /// <summary>
    /// Lists either the card numbers that can still be assigned or each employee's card numbers.
    /// </summary>
    public class PinNumbers : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PinNumbers));
        private IKioskController controller;
        private bool availables;

        private Label lblTitle;
        private ListView lvPins;
        private Panel buttonPanel;
        private Button btnBack;

        public PinNumbers(IKioskController controller, bool availables)
        {
            log.Debug("PinNumbers");
            if (controller == null)
                throw new ArgumentNullException("controller");
            InitializeComponent();
            this.controller = controller;
            this.availables = availables;
        }

        private void PinNumbers_Load(object sender, EventArgs e)
        {
            log.Debug("PinNumbers_Load");
            if (availables)
            {
                lblTitle.Text = "Available pin numbers";
                lvPins.Columns.Add("Available numbers", 400);
                foreach (string number in RetrieveFreeNumbers())
                    lvPins.Items.Add(number);
            }
            else
            {
                lblTitle.Text = "Pin numbers";
                lvPins.Columns.Add("Employee", 250);
                lvPins.Columns.Add("Card Range", 200);
                lvPins.Columns.Add("Card Numbers", 300);
                foreach (EmployeeCardRange range in RetrieveCardRanges())
                    lvPins.Items.Add(new ListViewItem(new[] { range.EmployeeName, range.CardRange, range.CardNumbers }));
            }
        }

        /// <summary>
        /// The numbers within the assignable range that no card holds yet.
        /// </summary>
        private IEnumerable<string> RetrieveFreeNumbers()
        {
            List<string> bounds = controller.RetrieveAvailableCardRange().ToList();
            HashSet<string> used = new HashSet<string>(controller.RetrieveEmployeeCards().Select(c => c.CardNumber));
            int lower, upper;
            if (bounds.Count != 2 || !int.TryParse(bounds[0], out lower) || !int.TryParse(bounds[1], out upper))
                yield break;
            for (int number = lower; number <= upper; number++)
            {
                if (!used.Contains(number.ToString()))
                    yield return number.ToString();
            }
        }

        private List<EmployeeCardRange> RetrieveCardRanges()
        {
            List<EmployeeCard> cards = controller.RetrieveEmployeeCards().ToList();
            List<EmployeeCardRange> ranges = new List<EmployeeCardRange>();
            foreach (Employee employee in controller.RetrieveEmployeeList(controller.Employee))
            {
                // Shorter digit strings are smaller numbers, so length then text gives numeric order.
                List<string> numbers = cards.Where(c => c.EmployeeId == employee.Id)
                    .Select(c => c.CardNumber)
                    .OrderBy(n => n.Length)
                    .ThenBy(n => n, StringComparer.Ordinal)
                    .ToList();
                EmployeeCardRange range = new EmployeeCardRange();
                range.EmployeeName = employee.ToString();
                range.CardNumbers = string.Join(", ", numbers);
                if (numbers.Count > 0)
                    range.CardRange = numbers.First() + "-" + numbers.Last();
                ranges.Add(range);
            }
            return ranges;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            log.Debug("btnBack_Click");
            controller.ResetTimer();
            controller.DisplayMenu(true);
        }

        private void lvPins_SelectedIndexChanged(object sender, EventArgs e)
        {
            controller.ResetTimer();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lvPins = new ListView();
            this.buttonPanel = new Panel();
            this.btnBack = new Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();

            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = SystemColors.WindowText;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(794, 45);
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.lvPins.Dock = DockStyle.Fill;
            this.lvPins.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvPins.FullRowSelect = true;
            this.lvPins.GridLines = true;
            this.lvPins.HideSelection = false;
            this.lvPins.MultiSelect = false;
            this.lvPins.Name = "lvPins";
            this.lvPins.View = View.Details;
            this.lvPins.SelectedIndexChanged += new EventHandler(this.lvPins_SelectedIndexChanged);

            this.btnBack.BackColor = Color.FromArgb(236, 0, 22);
            this.btnBack.Dock = DockStyle.Left;
            this.btnBack.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(200, 70);
            this.btnBack.Text = "Back";
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new EventHandler(this.btnBack_Click);

            this.buttonPanel.Controls.Add(this.btnBack);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Padding = new Padding(10);
            this.buttonPanel.Size = new Size(794, 90);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.lvPins);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.lblTitle);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PinNumbers";
            this.Size = new Size(794, 535);
            this.Load += new EventHandler(this.PinNumbers_Load);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
