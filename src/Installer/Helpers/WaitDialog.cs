/*
 * Counts down from five seconds while asking whether to change the update settings before
 * installing. Each one-second tick lowers the count and refreshes the label, and reaching zero
 * answers No, as if the user had chosen to install now. The timer starts on Load and stops on
 * FormClosing, however the dialog ends.
 */
using System;
using System.Windows.Forms;

namespace WelraRix.Installer.Helpers
{
    public partial class WaitDialog : Form
    {
        private int mSecondsLeft = 5;

        public WaitDialog()
        {
            InitializeComponent();
            ShowSecondsLeft();
        }

        private void ShowSecondsLeft()
        {
            lblQuestion.Text = string.Format("Do you want to change the update settings before WelraRix is installed?{0}{0}Installing in {1} seconds...", Environment.NewLine, mSecondsLeft);
        }

        private void WaitDialog_Load(object sender, EventArgs e)
        {
            timerCountDown.Start();
        }

        private void timerCountDown_Tick(object sender, EventArgs e)
        {
            mSecondsLeft--;
            ShowSecondsLeft();
            if (mSecondsLeft <= 0)
                DialogResult = DialogResult.No;
        }

        private void WaitDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            timerCountDown.Stop();
        }
    }
}
