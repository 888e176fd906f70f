/*
 * Loads forename, surname and nickname lists from text resources the first time each is needed,
 * then hands out random indices into them and the names at those indices. The static methods
 * forward to the singleton Instance. Each Impl method loads its list on demand through the
 * matching Read method and keeps it in a field for later calls. Forenames are split at a fixed
 * index, with male names first and female names after.
 */
using UnityEngine;

public class NameData : Singleton<NameData> {

	private const string FORENAMES = "Forenames";
	private const string SURNAME = "Surnames";
	private const string NICKNAMES = "Nicknames";

	/// <summary>
	/// Forenames below this index are drawn as male and those at or above it as female, so the
	/// Forenames file must list exactly this many male names first.
	/// </summary>
	private const int NUM_MALE_NAMES = 947;

    private string[] m_Forenames = null;
    private string[] m_Surnames = null;
    private string[] m_Nicknames = null;

	protected NameData() {}

    /** Gives an index to a forename that is then referenced by a fighter */
	public static int GetRandomForenameIndex()
	{
		return Instance.GetRandomForenameIndexImpl();
	}
	
	public static int GetRandomFemaleForenameIndex()
	{
		return Instance.GetRandomFemaleForenameIndexImpl();
	}
	
	public static string GetForename(int index)
	{
		return Instance.GetForenameImpl(index);
	}
	
	public static int GetRandomSurnameIndex()
	{
		return Instance.GetRandomSurnameIndexImpl();
	}
	
	public static string GetSurname(int index)
	{
		return Instance.GetSurnameImpl(index);
	}
	
	public static int GetRandomNicknameIndex()
	{
		return Instance.GetRandomNicknameIndexImpl();
	}
	
	public static string GetNickname(int index)
	{
		return Instance.GetNicknameImpl(index);
	}

	private bool ReadForenames() {
		
		TextAsset textFile = Resources.Load(DataFileLoader.GetFullTextPath(FORENAMES)) as TextAsset;
		if(textFile != null) {

            // Carriage returns are stripped before splitting on line feeds, so files with Windows
            // line endings give names without a trailing \r.
            string HtmlFixed = textFile.text.Replace("\r", string.Empty);
            m_Forenames = HtmlFixed.Split('\n');
            // The asset is released once its text is split; the array keeps the names, so later
            // lookups need no reload.
            Resources.UnloadAsset(textFile);

			return true;
		}
		return false;
	}
	
	private bool ReadSurnames() {
		
		TextAsset textFile = Resources.Load(DataFileLoader.GetFullTextPath(SURNAME)) as TextAsset;
		if(textFile != null) {

            string HtmlFixed = textFile.text.Replace("\r", string.Empty);
            m_Surnames = HtmlFixed.Split('\n');
            Resources.UnloadAsset(textFile);

			return true;
		}
		return false;
	}
	
	private bool ReadNicknames() {
		
		TextAsset textFile = Resources.Load(DataFileLoader.GetFullTextPath(NICKNAMES)) as TextAsset;
		if(textFile != null) {

            string HtmlFixed = textFile.text.Replace("\r", string.Empty);
            m_Nicknames = HtmlFixed.Split('\n');
            Resources.UnloadAsset(textFile);

			return true;
		}
		return false;
	}
	
	public int GetRandomForenameIndexImpl()
	{
		// A list is read only while its field is null. If reading fails the field stays null, so
		// every later call tries the load again and returns -1 here, or null from the Get methods.
		if( m_Forenames == null && !ReadForenames() ) {
			return -1;
		}
		// Random.Range with int arguments excludes the upper bound, so this yields 0 to 946.
		return UnityEngine.Random.Range(0,NUM_MALE_NAMES);
	}
	
	public int GetRandomFemaleForenameIndexImpl()
	{
		if( m_Forenames == null && !ReadForenames() ) {
			return -1;
		}
		// Female indices start at 947 and run to the last line; for example, a 1,500-line file
		// gives 947 to 1,499.
		return UnityEngine.Random.Range(NUM_MALE_NAMES, m_Forenames.Length);
	}
	
	public string GetForenameImpl(int index)
	{
		if( m_Forenames == null && !ReadForenames() ) {
			return null;
		}
        
		// The index is not range-checked, so a value outside the array, such as the -1 from a
		// failed load, throws IndexOutOfRangeException.
		return m_Forenames[index];
	}
	
	public int GetRandomSurnameIndexImpl()
	{
		if( m_Surnames == null && !ReadSurnames() ) {
			return -1;
		}
		return UnityEngine.Random.Range(0, m_Surnames.Length);
	}
	
	public string GetSurnameImpl(int index)
	{
		if( m_Surnames == null && !ReadSurnames() ) {
			return null;
		}

		return m_Surnames[index];
	}
	
	public int GetRandomNicknameIndexImpl()
	{
		if( m_Nicknames == null && !ReadNicknames() ) {
			return -1;
		}
		return UnityEngine.Random.Range(0, m_Nicknames.Length);
	}
	
	public string GetNicknameImpl(int index)
	{
		if( m_Nicknames == null && !ReadNicknames() ) {
			return null;
		}
		return m_Nicknames[index];
	}
}
