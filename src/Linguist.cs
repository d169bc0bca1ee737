using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// ENGLISH must stay 0: csSplash compares (int)currentLanguage == 0 for English.
/// </summary>
public enum LanguageUID
{
	ENGLISH,
	KOREAN
}

/// <summary>
/// Texts of the current language, read from Resources/Text/strings_, items_ and skills_ files (en or
/// ko), one line per id. An item or skill line is "name,explanation"; an item's explanation is its
/// gold price.
/// </summary>
public class Linguist
{
	static Linguist inst;

	public static Linguist instance
	{
		get
		{
			if(inst == null)
			{
				inst = new Linguist();
				inst.SetLanguage(LanguageUID.ENGLISH);
			}
			return inst;
		}
	}

	public LanguageUID currentLanguage;

	string[] strings;
	string[] items;
	string[] skills;

	public void SetLanguage(LanguageUID language)
	{
		currentLanguage = language;
		string suffix = (language == LanguageUID.ENGLISH) ? "_en" : "_ko";
		strings = Load("Text/strings" + suffix);
		items = Load("Text/items" + suffix);
		skills = Load("Text/skills" + suffix);
	}

	string[] Load(string path)
	{
		TextAsset tx = Resources.Load(path) as TextAsset;
		return Regex.Split(tx.text, "\r\n");
	}

	/// <summary>
	/// StringUID values are line numbers.
	/// </summary>
	public string GetString(StringUID id)
	{
		return strings[(int)id];
	}

	public string GetItemName(int id)
	{
		return items[id].Split(new char[] { ',' }, 2)[0];
	}

	public string GetItemExpla(int id)
	{
		return items[id].Split(new char[] { ',' }, 2)[1];
	}

	public string GetSkillName(int id)
	{
		return skills[id].Split(new char[] { ',' }, 2)[0];
	}

	public string GetSkillExpla(int id)
	{
		return skills[id].Split(new char[] { ',' }, 2)[1];
	}
}
