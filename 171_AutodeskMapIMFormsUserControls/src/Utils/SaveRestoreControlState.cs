using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    /// <summary>
    /// Settings that belong to one control under a key: LoadState reads the control's current
    /// state, Apply hands the settings to the control, SaveState stores the control's state.
    /// </summary>
    public abstract class SaveRestoreControlState : SaveRestoreSettings
    {
        private readonly string key;

        protected SaveRestoreControlState(Database settings, string key) : base(settings)
        {
            this.key = key;
        }

        public string Key
        {
            get { return key; }
        }

        public abstract void OnKeyChanged(string name);

        public abstract void Apply();

        public abstract void ApplySettings(Dependency dependency);

        public abstract void LoadState();

        public abstract void SaveState(Dependency dependency);
    }
}
