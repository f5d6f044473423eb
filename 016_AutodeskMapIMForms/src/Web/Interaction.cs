/*
 * Lets web code wait for a single value that the browser sends back. The constructor registers the
 * instance with Server under its Guid. Run or RunAtServer then writes that Guid, along with an
 * optional assembly and class, into the active application's SharedValues and suspends the
 * server's interaction thread. Later, OnExecute or Break stores the value and resumes the thread,
 * and Value reads the stored value.
 */
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Web
{
    public class Interaction : GuidBase
    {
        private string mValue;
        private bool mIsExecuted;

        /// <summary>
        /// Registration happens at construction, so every instance can be reached through its Guid.
        /// </summary>
        public Interaction() : base()
        {
            mValue = "";
            mIsExecuted = false;
            Autodesk.Map.IM.Forms.Server.AddEvent(Guid, this);
        }

        /// <summary>
        /// Reports whether Server currently has an active interaction thread.
        /// </summary>
        public bool IsAvailable()
        {
            return Autodesk.Map.IM.Forms.Server.ActiveInteractionThread != null;
        }

        public int Timeout
        {
            get
            {
                return default(int);
            }
            set
            {
            }
        }

        public bool Run()
        {
            Application app = Application.Active;
            if (app != null)
            {
                // The three shared values are written only when an active Application exists. Run
                // leaves the assembly and class names empty.
                app.SharedValues.SetValue("InteractionGuid", Guid);
                app.SharedValues.SetValue("InteractionAssemblyName", "");
                app.SharedValues.SetValue("InteractionClassName", "");
            }
            // If suspension fails, an error is raised with vbObjectError + 1 and a resource
            // message.
            if (!Autodesk.Map.IM.Forms.Server.SuspendInteractionThread())
            {
                Microsoft.VisualBasic.Information.Err().Raise(Microsoft.VisualBasic.Constants.vbObjectError + 1, null, Autodesk.Map.IM.Forms.My.Resources.Resources.WebInteractionCallThisFun, null, null);
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool RunAtServer(string assemblyName, string className)
        {
            Application app = Application.Active;
            if (app != null)
            {
                app.SharedValues.SetValue("InteractionGuid", Guid);
                // BinDirectory() and assemblyName are joined by plain concatenation, so no
                // separator is added between them.
                app.SharedValues.SetValue("InteractionAssemblyName", Autodesk.Map.IM.Forms.Server.BinDirectory() + assemblyName);
                app.SharedValues.SetValue("InteractionClassName", className);
            }
            if (!Autodesk.Map.IM.Forms.Server.SuspendInteractionThread())
            {
                Microsoft.VisualBasic.Information.Err().Raise(Microsoft.VisualBasic.Constants.vbObjectError + 1, null, Autodesk.Map.IM.Forms.My.Resources.Resources.WebInteractionCallThisFun, null, null);
                return false;
            }
            else
            {
                return true;
            }
        }

        public virtual void OnExecute(object sender, WebEventArgs e)
        {
            // Only the first OnExecute stores a value and resumes the thread. A second call raises
            // an error instead.
            if (mIsExecuted)
            {
                Microsoft.VisualBasic.Information.Err().Raise(Microsoft.VisualBasic.Constants.vbObjectError + 1, null, Autodesk.Map.IM.Forms.My.Resources.Resources.WebInteractionInteractionFireTwice, null, null);
                return;
            }
            mIsExecuted = true;
            mValue = e.Value;
            Autodesk.Map.IM.Forms.Server.ResumeInteractionThread();
        }

        /// <summary>
        /// Break sets the value and resumes the thread without setting mIsExecuted, so a later
        /// OnExecute is still accepted.
        /// </summary>
        public void Break(string value)
        {
            mValue = value;
            Autodesk.Map.IM.Forms.Server.ResumeInteractionThread();
        }

        /// <summary>
        /// Returns "" until OnExecute or Break has stored a value.
        /// </summary>
        public string Value()
        {
            return mValue;
        }
    }
}
