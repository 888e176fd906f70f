/*
 * Builds the save locations under Unity's persistent data folder: a main save and a backup save in
 * a Saves folder, plus a Quarantine subfolder with a base file name.
 */
using System.IO;
using UnityEngine;

public static class SaveLoad
{
	const string SAVE_FOLDER			= "Saves";
	const string QUARANTINE_FOLDER		= "Quarantine";
	const string MAIN_SAVE_FILE			= "PlayerData.sav";
	const string SECONDARY_SAVE_FILE	= "PlayerDataBackup.sav";
	const string QUARANTINE_SAVE_FILE	= "PlayerData";

	/// <summary>
	/// Each path is recombined on every read, so it always follows Application.persistentDataPath.
	/// </summary>
	public static string SavePath { get { return Path.Combine( Application.persistentDataPath, SAVE_FOLDER ); } }
	public static string MainPlayerSaveLocation { get { return Path.Combine( SavePath, MAIN_SAVE_FILE ); } }
	public static string SecondaryPlayerSaveLocation { get { return Path.Combine( SavePath, SECONDARY_SAVE_FILE ); } }

	public static string QuarantineSavePath { get { return Path.Combine( SavePath, QUARANTINE_FOLDER ); } }
	// PlayerData appends the date to this to make the file name
	public static string QuarantineSaveLocation { get { return Path.Combine( QuarantineSavePath, QUARANTINE_SAVE_FILE ); } }
}
