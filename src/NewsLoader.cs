/*
 * Downloads a news XML file from the same base address used for pack prices, and shows the items
 * the player has not seen yet. Awake starts the request and Update polls it each frame. Once it
 * completes, the items are parsed and the text in the current profile's language is collected for
 * ids above the last id stored in PlayerPrefs. The highest id taken is then saved, and the text is
 * handed to GuiManager together with any listed pack names. The component removes itself after the
 * request completes, whether it succeeded, failed or threw while parsing.
 */
using System;
using System.Text;
using System.Xml;
using UnityEngine;

public class NewsLoader : UnityBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the highest news id already taken; it reads 0 when absent, so on first
    /// run every positive id counts as new.
    /// </summary>
    private static readonly string PrefName = "news";
    private WWW www;

    public void Awake()
    {
        www = new WWW(PackageCostUpdate.UpdatesUrl + "/news.xml");
    }
    public void Update()
    {
        if (www.isDone)
        {
            if (www.error != null)
            {
                Debug.LogWarning("No connection:" + www.error);
            }
            else
            {
                string content = www.text;
                // With no current profile nothing is parsed and no id is saved, so the same news
                // is offered again on a later load.
                var profile = Profile.Current;
                if (profile != null)
                {
                    // The Language enum name, as ToString gives it, is used as the attribute name
                    // holding each item's text.
                    string lang = profile.Language.ToString();
                    try
                    {
                        StringBuilder result = new StringBuilder();
                        string[] newpackages = null;
                        XmlDocument documnent = new XmlDocument();
                        // With a null resolver, external DTDs and entities are not fetched while
                        // the downloaded text is parsed.
                        documnent.XmlResolver = null;
                        documnent.LoadXml(content.Trim());
                        XmlElement checkRoot = documnent.DocumentElement;
                        if (checkRoot != null)
                        {
                            int oldId = PlayerPrefs.GetInt(PrefName, 0);
                            int maxId = oldId;

                            XmlElement xmlNews = (XmlElement)checkRoot.SelectSingleNode("news");
                            if (xmlNews != null)
                            {
                                foreach (XmlElement el in xmlNews.SelectNodes("*"))
                                {
                                    int id;
                                    // An item is taken only if its id beats both the stored id and
                                    // the highest so far, so items must appear in rising order;
                                    // for example, with 3 stored and ids 4, 6, 5, items 4 and 6
                                    // are taken and 5 is skipped.
                                    if ((int.TryParse(el.GetAttribute("id"), out id)) && (id > oldId)
                                        && (id > maxId))
                                    {
                                        maxId = id;
                                        string str = el.GetAttribute(lang);
                                        Debug.Log(str);
                                        if (!String.IsNullOrEmpty(str))
                                        {
                                            // Each text is followed by a blank line; an item with
                                            // no text in this language still raises maxId.
                                            result.AppendLine(str).AppendLine();
                                        }

                                        if (el.HasAttribute("package"))
                                        {
                                            Debug.Log(el.GetAttribute("package"));
                                            // A later item's package list replaces an earlier one.
                                            // The split does no trimming, so each name must match
                                            // a PackName exactly.
                                            newpackages = el.GetAttribute("package").Split(',');
                                        }
                                    }
                                }
                            }
                            // The id is saved before the pack names are parsed, so if Enum.Parse
                            // throws below, these items are still marked as read.
                            PlayerPrefs.SetInt(PrefName, maxId);
                        }
                        if (result.Length > 0)
                        {
                            if (newpackages != null)
                            {
                                PackName[] packNames = new PackName[newpackages.Length];
                                for (int i = 0; i < newpackages.Length; i++)
                                {
                                    packNames[i] = (PackName)Enum.Parse(typeof(PackName), newpackages[i]);
                                }
                                GuiManager.ShowNews(result.ToString(), packNames);
                            }
                            else
                            {
                                GuiManager.ShowNews(result.ToString(), null);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning(e);
                    }
                }

            }
            // Removes only this component, not its GameObject.
            Destroy(this);
        }
    }
}
