using System.Collections.Generic;
using I2.Loc;

// Tells the player their save could not be read (it has been moved aside) and offers the other save file if there is one
public class SaveProblemMessageModal : Singleton<SaveProblemMessageModal>
{
	public string m_LoadOtherSaveButton = "SaveDataLoadBackupButton";

	string m_OtherSavePath = string.Empty;

	protected SaveProblemMessageModal() {}

	public static void Show( string messageTag, string messageTagNoEmail, string quarantineFile, string otherSavePath, bool haveOtherFile )
	{
		Singleton<SaveProblemMessageModal>.Instance.ShowInternal( messageTagNoEmail, quarantineFile, otherSavePath, haveOtherFile );
	}

	void ShowInternal( string messageTag, string quarantineFile, string otherSavePath, bool haveOtherFile )
	{
		// No mail client here, so always the message without the "email us the file" part
		string message = LocUtils.GetTermTranslationWithParameters( messageTag, new List<string>() { quarantineFile } );

		if( haveOtherFile )
		{
			m_OtherSavePath = otherSavePath;
			ModalWindow.ShowMessage( message, m_LoadOtherSaveButton, LoadOtherSave, true );
		}
		else
		{
			ModalWindow.ShowMessage( message, "Confirm", Singleton<PlayerData>.Instance.ClearSave, true );
		}
	}

	void LoadOtherSave()
	{
		Singleton<PlayerData>.Instance.LoadBackupFile( m_OtherSavePath );
	}
}
