/*
 * Builds an in-memory table of localised strings from an XML text resource and picks a language
 * code from the system language. Init must run before LocalisedText, which looks up a text id and
 * then the current language. It returns an empty string, with a warning, when either is missing.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml;

using UnityEngine;

public class LocalisationManager : MonoSingleton<LocalisationManager>
{
	//Dictionary<textId, Dictionary<languageIdentifier, value>>
	Dictionary< string, Dictionary<string, string> > texts = new Dictionary<string, Dictionary<string, string>>();
	string currentLanguage;


	public override void Init ()
	{
		DontDestroyOnLoad(gameObject);

		// Each child of the root is one text, identified by its first attribute; each of its child
		// elements is named after a language code and holds that language's text.
		UnityEngine.Object resource = Resources.Load("AngryMobLocalisation");
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(resource.ToString());
		XmlElement root = doc.DocumentElement;

		foreach(XmlNode textNode in root.ChildNodes)
		{
			string textId = textNode.Attributes[0].Value;

			foreach(XmlNode languageNode in textNode.ChildNodes)
			{
				string language = languageNode.Name;
				string value = languageNode.InnerText;

				// A repeated text id merges into the existing entry, and a repeated language keeps
				// its first value.
				if(texts.ContainsKey(textId))
				{
					Dictionary<string, string> languages = texts[textId];
					if(!languages.ContainsKey(language))
						languages.Add(language, value);
				}
				else
				{
					Dictionary<string, string> languages = new Dictionary<string, string>();
					languages.Add(language, value);
					texts.Add(textId, languages);
				}
			}
		}

		// Any system language without a case here falls back to "en".
		switch(Application.systemLanguage)
		{
			case SystemLanguage.Dutch:
				currentLanguage = "nld";
				break;
			case SystemLanguage.Chinese:
				currentLanguage = "chi";
				break;
			case SystemLanguage.Italian:
				currentLanguage = "ita";
				break;
			case SystemLanguage.Spanish:
				currentLanguage = "spa";
				break;
			case SystemLanguage.Russian:
				currentLanguage = "rus";
				break;
			case SystemLanguage.French:
				currentLanguage = "fre";
				break;
			case SystemLanguage.Japanese:
				currentLanguage = "jpn";
				break;
			case SystemLanguage.German:
				currentLanguage = "de";
				break;
			default:
				currentLanguage = "en";
				break;
		}
	}

    public string LocalisedText(string textName)
	{
		string result = string.Empty;

		if(!texts.ContainsKey(textName))
		{
			Debug.LogWarning("No such text " + textName + " @ " + name);
			return result;
		}

		Dictionary<string, string> languages = texts[textName];
		if(!languages.ContainsKey(currentLanguage))
		{
			Debug.LogWarning("No such language @ " + name);
			return result;
		}

		result = languages[currentLanguage];
		return result;
	}

}
