/*
 * Dialog for choosing between the metric and imperial unit systems, showing the dB reference
 * values of the chosen system. IsUnitSystemMetric reads and writes the two radio buttons.
 * RadioButton_CheckedChanged rewrites the reference labels to match them, and Form_Shown runs it
 * once when the form first appears.
 */
using System;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Defines a base computation system unit type.
    /// </summary>
    internal partial class SetupUnitSystemDlg : Form
    {
        public SetupUnitSystemDlg()
        {
            InitializeComponent();
        }

        public bool IsUnitSystemMetric
        {
            get { return rdoMetric.Checked; }
            set
            {
                // Setting rdoMetric to false does not by itself check rdoImperial, so both are set
                // to keep one of them selected.
                rdoMetric.Checked = value;
                rdoImperial.Checked = !value;
            }
        }

        /// <summary>
        /// Only rdoMetric's event is wired, but it fires both when it becomes checked and when it
        /// becomes unchecked, so a switch in either direction lands here.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoMetric.Checked)
            {
                lblRefA1.Text = "1.0 x 10";
                lblRefA2.Text = "-6";
                lblRefA3.Text = "m/s2";
                lblRefV1.Text = "1.0 x 10";
                lblRefV2.Text = "-6";
                lblRefV3.Text = "mm/s";
            }
            else
            {
                lblRefA1.Text = "1.0 x 10";
                lblRefA2.Text = "-7";
                lblRefA3.Text = "g";
                lblRefV1.Text = "3.9 x 10";
                lblRefV2.Text = "-8";
                lblRefV3.Text = "in/s";
            }
        }

        /// <summary>
        /// The designer gives lblRefA2 "-7", lblRefA3 "g" and lblRefV3 "in/s" while rdoMetric
        /// starts checked. A value set through IsUnitSystemMetric that equals the current one
        /// raises no event. This call makes the labels match in both cases.
        /// </summary>
        private void Form_Shown(object sender, EventArgs e)
        {
            RadioButton_CheckedChanged(this, EventArgs.Empty);
        }
    }
}
