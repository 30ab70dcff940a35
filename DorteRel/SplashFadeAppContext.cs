using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Drawing2D;

namespace DorteRel
{
    /// <summary>
    /// Runs the splash as the context's main form, steps it through Opening, Open, Closing and
    /// Closed on one timer, then swaps in the real form.
    /// </summary>
    public class SplashFadeAppContext : ApplicationContext
    {
        // ENUM for FormStatus
        private enum FormStatus
        {
            Open        = 0x01,
            Opening     = 0x02,
            Closing     = 0x04,
            Closed      = 0x08
        }

        // class-scope variables
        //current status of the form (use with Enum)
        private FormStatus formStatus = FormStatus.Open; 
        //declare main form
        private Form mainForm            = null;
        //timer to manage times
        private System.Windows.Forms.Timer splashTimer    = new System.Windows.Forms.Timer(); 
        private int showSplashInterval   = 2000;            //how long to show splash (2 seconds)
        private int fadeInterval         = 50;              //interval at which to fade (50 ms default)
        private bool doFadeClose         = false;           //should the program do a fade close?

        /// <summary>
        /// Passing the splash to the base makes it MainForm, so closing it raises OnMainFormClosed
        /// below.
        /// </summary>
        public SplashFadeAppContext(Form mainForm, Form splashForm) : base(splashForm)
        {
            //set initial values
            this.mainForm               = mainForm;
            //add event handler
            splashTimer.Tick            += new EventHandler(SplashTimeUp);
            //start timer
            splashTimer.Interval        = fadeInterval;
            //start time right away - do not wait for splash window to show!
            splashTimer.Enabled         = true;
        }

        //event to run when timeup is reach
        private void SplashTimeUp(object sender, EventArgs e)
        {
            if (this.formStatus == FormStatus.Opening)  //let the form start to open
            {
                //keep increasing opacity by 5% until reach 100% (1.0)
                if (this.MainForm.Opacity < 1.0)
                    this.MainForm.Opacity += .05;
                else
                    this.formStatus = FormStatus.Open;
            }
            else if (this.formStatus == FormStatus.Closing)  //let the form start to close
            {
                //keep decreasing opacity by 5% until reach 10% (.1)
                if (this.MainForm.Opacity > .1)
                {
                    // The fade stops near 10% opacity, not 0; from 1.0 that takes about 18 steps
                    // of 50 ms, roughly 0.9 seconds.
                    this.MainForm.Opacity -= .05;
                    this.splashTimer.Interval = this.fadeInterval;
                }
                else
                {
                    this.formStatus = FormStatus.Closed;
                }
             }
            else if (this.formStatus == FormStatus.Open)  //form has just opened
            {
                this.splashTimer.Interval = this.showSplashInterval;  //set interval to showing time, 2 seconds by default
                
                if (this.doFadeClose)       //if should fade close
                    this.formStatus = FormStatus.Closing;
                else
                    this.formStatus = FormStatus.Closed;
            }
            else if (formStatus == FormStatus.Closed)   //form is closed, so close out context
            {
                // The timer is stopped and disposed before the close, so no later tick changes the
                // opacity of the real form once it becomes MainForm.
                this.splashTimer.Enabled = false;
                this.splashTimer.Dispose();
                this.MainForm.Close();            
            }
        }

        //events to run on close
        protected override void OnMainFormClosed(object sender,EventArgs e)
        {
            // Only closing a MainForm ends the message loop.
            if (sender is DorteRel.Splash)           //if splash is closing, don't end application, and launch real form
            {
                //reset Main form
                this.MainForm = this.mainForm;
                //show form
                this.MainForm.Show();
            }
            else if (sender is MainForm)           //if the real form is closing, end application
            {
                //close context
                base.OnMainFormClosed(sender, e);
            }
        }

        public bool DoFadeOpen
        {         
            set
            {
                // Only true has an effect; it hides the splash and restarts the fade-in from zero.
                if (value)          //initial fade
                {
                    this.MainForm.Opacity        = 0;
                    this.formStatus              = FormStatus.Opening;
                }
            }
        }

        //property to set if the splash form does a fadeclose
        public bool DoFadeClose
        {
            set
            {
                // This value is read only on the tick that leaves Open.
                this.doFadeClose = value;
            }
        }

        public int SecondsSplashShown
        {
            set
            {
                this.showSplashInterval = value * 1000;
            }
        }
    }
}
