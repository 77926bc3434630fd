/*
 * Holds one shared instance of each of the four dialogs, built once from settings assets loaded
 * from Resources, and updates them all together. Initialize must run before Update or before the
 * getters are used, because until then every field is null.
 */
using UnityEngine;

public class GUIDialogs
{
        private static CreateProfileDialog createDialog;
        private static ManageProfiles manageDialog;
        private static ConfirmDialog confirmDialog;
        private static MessageDialog messageDialog;

        private static GUIData_CreateProfile createSettings;
        private static GUIData_ManageProfiles manageSettings;
        private static GUIData_ConfirmDialog confirmSettings;
        private static GUIData_MessageDialog messageSettings;

        public static CreateProfileDialog CreateDialog
        {
	        get{ return createDialog; }
        }
        public static ManageProfiles ManageDialog
        {
	        get{ return manageDialog; }
        }
        public static ConfirmDialog ConfirmDialog
        {
	        get{ return confirmDialog; }
        }
        public static MessageDialog MessageDialog
        {
	        get{ return messageDialog; }
        }
        
        public static void Initialize()
        {
	        // The create dialog doubles as the already-initialized marker, so every call after the
	        // first returns at once.
	        if (createDialog != null)
	        {
		        return;
	        }

	        // Profiles is set up before any dialog is constructed.
	        Profiles.Initialize();

	        // The as cast leaves a setting null when the asset is missing or of another type, and
	        // that null goes on to the dialog constructor.
	        createSettings = Resources.Load("Data/CreateProfileDialogData", typeof(GUIData_CreateProfile)) as GUIData_CreateProfile;
	        manageSettings = Resources.Load("Data/ManageProfilesDialogData", typeof(GUIData_ManageProfiles)) as GUIData_ManageProfiles;
	        confirmSettings = Resources.Load("Data/ConfirmDialogData", typeof(GUIData_ConfirmDialog)) as GUIData_ConfirmDialog;
	        messageSettings = Resources.Load("Data/MessageDialogData", typeof(GUIData_MessageDialog)) as GUIData_MessageDialog;

	        createDialog = new CreateProfileDialog(createSettings);
	        manageDialog = new ManageProfiles(manageSettings);
	        confirmDialog = new ConfirmDialog(confirmSettings);
	        messageDialog = new MessageDialog(messageSettings);
        }
        
        public static void Update()
        {
	        createDialog.Update();
	        manageDialog.Update();
	        confirmDialog.Update();
	        messageDialog.Update();
        }
}
