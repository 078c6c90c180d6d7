/*
 * Downloads a text configuration from url plus filename on Start, parses it into section and key
 * pairs, then sends a LoadedConfig message to the same GameObject. GetValue and GetInt only read
 * the parsed table, so before that message they return null and 0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class Config : MonoBehaviour {

    public string iniPath;
    public string url = "http://www.parking-config.example/RP3D/";
	public string filename = "config.txt";

    /// <summary>
    /// Keys are SectionPair structs, which compare by value on both fields, so a lookup works by
    /// building a new pair with the same section and key.
    /// </summary>
    private Hashtable keyPairs = new Hashtable();
    private struct SectionPair
    {
        public string Section;
        public string Key;
    }

    // Use this for initialization
    void Start ()
    {
        iniPath = GetDataPath();

		StartCoroutine(DownloadScenes(url+filename));
	}

    public IEnumerator DownloadScenes(string path)
    {
        // Start a download of the given URL
        WWW download = new WWW(path);

        yield return download;

        if (download.error == null)
        {
            Parsing(download.text);
        }
        else
        {
            print("download.error : " + download.error);
        }

		print ("DownloadScenes");
		
        // This is sent after failure as well as success, so listeners must cope with an empty
        // table.
        SendMessage("LoadedConfig");
    }
	
	public string GetDataPath()
	{
		return Application.persistentDataPath + "/" + filename;
	}

    void Parsing(string text)
    {
        string CurrentSection = null;
        string SectionMarker = "#";

        string[] arrLine = text.Split('\n');

        foreach (string strLine in arrLine)
        {
            // rmove left & right space  
            string trimedLine = strLine.Trim();

            if (trimedLine != string.Empty)
            {
                // A "[name]" line sets the section for the lines that follow, and lines starting
                // with "#" are skipped as comments.
                if ((trimedLine.StartsWith("[")) && (trimedLine.EndsWith("]")))
                {
                    CurrentSection = trimedLine.Substring(1, trimedLine.Length - 2);
                }
                else if (!trimedLine.StartsWith(SectionMarker))
                {
                    // Splits on the first '=' only, so "Url=a=b" gives key "Url" and value "a=b".
                    // Key and value are not trimmed, so "Key = v" stores key "Key " with a
                    // trailing space. A line without '=' becomes a key with a null value.
                    string[] arrKeyValue = trimedLine.Split(new char[] { '=' }, 2);

                    SectionPair sectionPair;
                    string Value = null;
                    // Entries before any section header go under "ROOT".
                    if (CurrentSection == null)
                        CurrentSection = "ROOT";
                    sectionPair.Section = CurrentSection;
                    sectionPair.Key = arrKeyValue[0];
                    if (arrKeyValue.Length > 1)
                        Value = arrKeyValue[1];
                    // Hashtable.Add throws when the same section and key pair appears twice.
                    keyPairs.Add(sectionPair, Value);

                    print("parsing = " + CurrentSection + ", " + sectionPair.Key + ", " + Value);
                }
            }
        }
    }

    public string GetValue(string section, string key)
    {
        SectionPair sectionPair;
        sectionPair.Section = section;
        sectionPair.Key = key;

        return (string)keyPairs[sectionPair];
    }
    public int GetInt(string section, string key)
    {
        string value = GetValue(section, key);

        // Missing, null or empty values read as 0, and any other non-integer text makes int.Parse
        // throw.
        if (value == null || value.Length < 1)
            return 0;

        return int.Parse(value);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
