using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Texts by id from the XML text table in Resources, in the game language; a language without its
/// own text reads English.
/// </summary>
public class XmlLocalization
{
    public enum Language
    {
        en, ko, ja, zhs, zht, de, it, es, fr, id, pt, vi, tr, ru, hi
    }

    public enum ID
    {
        GOHOME_BODY = 1,
        RETRY_BODY = 2,
        SHOP_SHORTAGE = 3,
        SHOP_SHORTAGE2 = 4,
        ALERT_REQUIRE_GAMECENTER = 5,
        ALERT_REWARD_FAIL = 6,
    }

    private static XmlLocalization _instance = null;

    public static XmlLocalization Instance
    {
        get
        {
            if (_instance == null)
                _instance = new XmlLocalization();
            return _instance;
        }
    }

    public Language m_GameLanguage = Language.en;

    private Dictionary<int, XmlNode> _texts;

    public static string GetValue(int id)
    {
        return Instance.getValue(id);
    }

    private string getValue(int id)
    {
        if (_texts == null)
        {
            _texts = new Dictionary<int, XmlNode>();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resources.Load<TextAsset>("Localization").text);
            foreach (XmlNode node in doc.SelectNodes("/texts/text"))
            {
                _texts[int.Parse(node.Attributes["id"].Value)] = node;
            }
        }
        XmlNode text;
        if (!_texts.TryGetValue(id, out text))
            return string.Empty;
        XmlNode value = text.SelectSingleNode(m_GameLanguage.ToString()) ?? text.SelectSingleNode("en");
        return value.InnerText;
    }
}

/// <summary>
/// Text ids that TextManager fills; the value is the text table id.
/// </summary>
public enum TEXT_TYPE
{
    VERSION = 10,
}
