/*
 * Builds relative data paths by joining one of two fixed folder names, a forward slash and the
 * given file name.
 */
using UnityEngine;

public class DataFileLoader
{
	private const string FOLDER_BALANCE_DATA = "BalanceData";
	private const string FOLDER_TEXT_FILES = "TextFiles";

	public DataFileLoader()
	{}

	/// <summary>
	/// For example, "Foo.bytes" becomes "BalanceData/Foo.bytes"; the name is used exactly as
	/// passed.
	/// </summary>
	public static string GetFullDataPath( string file_name )
	{
		string full_path = FOLDER_BALANCE_DATA + "/" + file_name;
		return full_path;
	}

	public static string GetFullTextPath( string file_name )
	{
		string full_path = FOLDER_TEXT_FILES + "/" + file_name;
		return full_path;
	}
}
