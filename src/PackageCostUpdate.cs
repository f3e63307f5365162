/*
 * Fetches pack prices from an updates server, passes each one to PriceManager, then starts the
 * news download. The base address comes from an environment variable with a local fallback and is
 * shared with NewsLoader. Update polls the request each frame. When it completes, the packs list
 * is parsed, this component destroys itself, and a NewsLoader is added to the root object, so news
 * is requested only after the price fetch has finished or failed.
 */
using System;
using System.Xml;
using UnityEngine;

public class PackageCostUpdate : UnityBehaviour
{
    public static string UpdatesUrl = Environment.GetEnvironmentVariable("GAME_UPDATES_URL") ?? "http://localhost:8780";
    private WWW www;

    public void Awake()
    {
        www = new WWW(UpdatesUrl + "/packs.xml");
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
                try
                {
                    XmlDocument documnent = new XmlDocument();
                    documnent.XmlResolver = null;
                    documnent.LoadXml(content.Trim());
                    XmlElement checkRoot = documnent.DocumentElement;
                    if (checkRoot != null)
                    {
                        XmlElement xmlNews = (XmlElement)checkRoot.SelectSingleNode("packs");
                        if (xmlNews != null)
                        {
                            foreach (XmlElement el in xmlNews.ChildNodes)
                            {
                                int cost;
                                // Entries without an integer cost are skipped. An id not found in
                                // PackName makes Enum.Parse throw, which is caught below and ends
                                // the loop, so later packs keep their current prices.
                                if ((int.TryParse(el.GetAttribute("cost"), out cost)))
                                {
                                    string idStr = el.GetAttribute("id");

                                    PackName name = (PackName)Enum.Parse(typeof(PackName), idStr);
                                    PriceManager.SetPackCost(name, cost);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e);
                }
            }
            Destroy(this);
            // NewsLoader goes on the root object, not on this component's own object.
            transform.root.gameObject.AddComponent<NewsLoader>();
        }
    }
}
