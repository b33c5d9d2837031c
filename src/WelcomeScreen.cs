/*
 * Shows a start page, html\welcome.htm under the application folder, in a browser control. Page
 * script calls back into the main form through a WelcomeAgent set as the browser's scripting
 * object. In the other direction, the form calls script functions to clear and add recent-file
 * entries once a document is loaded. When the user closes the window it is only hidden, so the
 * same instance can be shown again.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace PETranslator
{
    public partial class WelcomeScreen : Form
    {
        bool isLoaded = false;
        /// <summary>
        /// Subscribers attach directly to the browser's event, which is how the constructor sets
        /// IsLoaded once a page finishes loading.
        /// </summary>
        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted
        {
            add { this.webBrowser1.DocumentCompleted += value; }
            remove { this.webBrowser1.DocumentCompleted -= value; }
        }
        private WelcomeScreen()
        {
            InitializeComponent();
            this.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WelcomeScreen_DocumentCompleted);

        }

        void WelcomeScreen_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            isLoaded = true;
        }

        public bool IsLoaded
        {
            get { return isLoaded; }
        }
        public WelcomeScreen(Form1 frm)
            : this()
        {
            agent = new WelcomeAgent(frm);
            this.Owner = frm;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Cancelling a user close and hiding the form keeps it and its loaded page alive;
            // other close reasons, such as the application exiting, go ahead normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
               
            }
        }
        private WelcomeAgent agent;

        

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            webBrowser1.ObjectForScripting = agent;
            UriBuilder b = new UriBuilder();
            b.Scheme = Uri.UriSchemeFile;
            b.Host = null;
            b.Path = Path.Combine(Application.StartupPath, @"html\welcome.htm");
            webBrowser1.Navigate(b.Uri);
        }

        /// <summary>
        /// This runs on both showing and hiding, so the main form is activated every time the
        /// welcome screen's visibility changes.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            agent.ActiveMain();
        }

       

        internal void ClearRecent()
        {
            if (webBrowser1.Document != null)
            {
                object[] args = new object[0];
                webBrowser1.Document.InvokeScript("clearRecent", args);
            }
        }

        internal void AddRecent(string path)
        {
            // Script calls need a loaded document, and before one exists the request is dropped.
            // attachRecent receives the file name without extension and the full path.
            if (webBrowser1.Document != null)
            {
                object[] args = { Path.GetFileNameWithoutExtension(path), path };
                webBrowser1.Document.InvokeScript("attachRecent", args);
            }
        }

        internal void RefreshDocument()
        {
            this.webBrowser1.Refresh(WebBrowserRefreshOption.Normal);
        }

        internal void SetCopyright()
        {
           
            webBrowser1.Document.GetElementById("headmark").InnerText = "Ver."+ AboutBox.AssemblyVersion +"(beta)   VALDEVEX";
        }
    }
    /// <summary>
    /// The browser can expose this object to page script as window.external only if it is
    /// COM-visible.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class WelcomeAgent
    {
        private Form1 main;
        public WelcomeAgent(Form1 main)
        {
            this.main = main;
        }
        //处理来自html的事件。
        #region actions from html
        public void DoNew()
        {
            this.main.DoNew();
        }

        public void DoOpen()
        {
            this.main.DoOpen();
        }

        public void DoExit()
        {
            this.main.DoExit();
        }

        public void OpenRecent(string file)
        {
            this.main.DoRecent(file);
        }
        #endregion


        internal void ActiveMain()
        {
            this.main.Activate();
        }
    }
}
