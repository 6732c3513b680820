/*
 * Loads one key-to-text table per language from Resources when the static m_Inst is created, and
 * looks up strings for PrefMgr's current language. Each language also records a file suffix and
 * whether it uses Latin script. After loading, every table is compared with the first one in both
 * directions and each missing key is logged without stopping.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TextMgr
{
	public static TextMgr m_Inst = new TextMgr();

	public enum Language { English, French, Korean, Norwegian, Swedish, Spanish, Italian, Portuguese, Danish, German, Russian, ChineseSimplified, ChineseTraditional, Max };

	private Dictionary<Language, Dictionary<string, string>> m_Dictionaries = new Dictionary<Language, Dictionary<string, string>>(); 
	private Dictionary<Language, string> m_DictExtension = new Dictionary<Language, string>(); 
	private Dictionary<Language, bool> m_DictIsLatin = new Dictionary<Language, bool>(); 
		
	public TextMgr()
	{
		// Parse files
		LoadDictionary( Language.English, "en" );
		LoadDictionary( Language.French, "fr" );
		LoadDictionary( Language.Norwegian, "no" );
		LoadDictionary( Language.Swedish, "sv" );
		LoadDictionary( Language.Spanish, "es" );
		// Korean, Russian and both Chinese tables are flagged non-Latin.
		LoadDictionary( Language.Korean, "ko", false );
		LoadDictionary( Language.Italian, "it" );
		LoadDictionary( Language.Portuguese, "pt" );
		LoadDictionary( Language.Danish, "da" );
		LoadDictionary( Language.German, "de" );
		LoadDictionary( Language.Russian, "ru", false );
		LoadDictionary( Language.ChineseSimplified, "zh-Hans", false );
		LoadDictionary( Language.ChineseTraditional, "zh-Hant", false );
		// Check if all dictionaries contains the same keys
		CheckDictionaries();
	}

	private void CheckDictionaries()
	{
		Dictionary<string, string>[] ADictionaries = new List< Dictionary<string, string> >( m_Dictionaries.Values ).ToArray();
		for( int DicoNum = 1; DicoNum < ADictionaries.Length; DicoNum++ )
		{
			CompareDictionaries( ADictionaries[0], ADictionaries[DicoNum] );
			CompareDictionaries( ADictionaries[DicoNum], ADictionaries[0] );
		}
	}

	private void CompareDictionaries( Dictionary<string, string> _Dico1, Dictionary<string, string> _Dico2 )
	{
		foreach( string Key in _Dico1.Keys )
		{
			if( !_Dico2.ContainsKey(Key) )
			{
				string DicoName = "Unknown Dico";
				if( _Dico2.ContainsKey("LanguageName") )
				{
					DicoName = _Dico2["LanguageName"];
				}
				Debug.LogError("Dictionary "+DicoName+" missing key "+Key);
			}
		}
	}

	// Return dictionary for specified language
	// Be sure to call this function only once and store the dictionary
	public Dictionary<string, string> GetDictionary(Language _Language)
	{
		return m_Dictionaries[_Language];
	}

	public static string GetExtension( Language _Language )
	{
		return m_Inst.m_DictExtension[_Language];
	}

	/// <summary>
	/// An unknown key is logged and returned itself, so the key text is shown instead of failing.
	/// </summary>
	public static string GetLocalisedWord(string _Key)
	{
		Dictionary<string, string> Dico = m_Inst.GetDictionary( PrefMgr.GetCurrentLanguage() );
		if( !Dico.ContainsKey(_Key) )
		{
			Debug.Log( "Localization : Key unknown : "+_Key );
			return _Key;
		}
		return Dico[_Key];
	}

	public static string Get(string _Key)
	{
		return GetLocalisedWord( _Key );
	}
	
	private void LoadDictionary( Language _Language, string _extensionName, bool _IsLatin = true )
	{
		// Dictionary.Add throws if the same language is loaded twice; a missing resource gives
		// Parse a null asset.
		m_Dictionaries.Add( _Language, Parse( "Languages/DragonBox_"+_extensionName) );
		m_DictExtension.Add( _Language, _extensionName );
		m_DictIsLatin.Add( _Language, _IsLatin );
	}

	private Dictionary<string, string> Parse( string resourceName ) 
	{
		TextAsset ta = (TextAsset)Resources.Load( resourceName );
		return TranslationParser.parse( ta.text );
	}

	public static bool IsLatinLanguage( Language _Language )
	{
		return m_Inst.m_DictIsLatin[_Language];
	}
		
	internal class TranslationParser 
	{
		
		private static readonly char[] SEP = new char[] { '=' };
		
		internal static Dictionary<string,string> parse( string text ) {
			Dictionary<string,string> result = new Dictionary<string,string>();
			StringReader reader = new StringReader( text );
			string line;
			while ((line = reader.ReadLine()) != null) {
				// Only lines whose very first characters are a comment marker are skipped;
				// indented markers are parsed as entries.
				if (line.StartsWith("#") || line.StartsWith("//")) {
					continue;
				}
				if (line.Trim().Length == 0) {
					continue;
				}
				// Splits at the first '=' only, so values may contain '='. The key is not trimmed,
				// and a literal backslash-n in the value becomes a newline: Title=A=B\nC gives key
				// Title and value A=B, a line break, then C.
				string[] tokens = line.Split(SEP, 2);
				if (tokens.Length != 2) {
					Debug.Log("Failed to parse <" + line + ">");
					continue;
				}
				// A repeated key makes Add throw, ending the parse of that file.
				result.Add( tokens[0], tokens[1].Replace("\\n", "\n") ) ;
			}
			return result;
		}
	}
}
