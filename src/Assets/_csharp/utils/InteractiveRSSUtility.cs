/*
 * Fetches an RSS feed without blocking the caller. getRSSUpdates starts a coroutine that waits for
 * the WWW download, then parses the XML and collects each item's title and link into a list of
 * dictionaries. After that, either onError gets the download or XML parse message, or onFinish
 * gets the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

public class InteractiveRSSUtility : MonoBehaviour {
    // downloads the feed and hands on each <item>'s title and link (maxItems 0 = all), or the error
    public void getRSSUpdates(string url, int maxItems, Action<List<Dictionary<string, string>>> onFinish, Action<string> onError) {
        StartCoroutine(fetchFeed(url, maxItems, onFinish, onError));
    }

    private IEnumerator fetchFeed(string url, int maxItems, Action<List<Dictionary<string, string>>> onFinish, Action<string> onError) {
        using WWW www = new WWW(url);
        yield return www;

        if (www.error != null) {
            onError(www.error);
            yield break;
        }

        List<Dictionary<string, string>> items = new List<Dictionary<string, string>>();
        string parseError = null;
        try {
            foreach (XElement item in XDocument.Parse(www.text).Descendants("item")) {
                // Stops once maxItems entries are collected. With maxItems 0 or less the check
                // never fires, so every item is kept. For example, maxItems 3 on a ten-item feed
                // gives 3 entries.
                if (maxItems > 0 && items.Count == maxItems) break;
                Dictionary<string, string> entry = new Dictionary<string, string>();
                // Casting a missing element to string gives null, so an item with no title or link
                // gets null under that key.
                entry["title"] = (string)item.Element("title");
                entry["link"] = (string)item.Element("link");
                items.Add(entry);
            }
        } catch (XmlException e) {
            parseError = e.Message;
        }
        // The callbacks run outside the try, so an XmlException thrown by onFinish is not reported
        // as a parse error.
        if (parseError != null) {
            onError(parseError);
        } else {
            onFinish(items);
        }
    }
}
