/*
 * Reads values out of JSON-like text by splitting strings rather than parsing. The constructor
 * cuts the text at every '}', and GetData finds `"key": ` inside one chunk. The count is the
 * number of chunks minus one, because text after the last '}' forms a trailing chunk.
 */
using UnityEngine;
using System;

/** 서버에서 받아온 Data를 Paring 해주는 Class **/
public class NGJson
{
  private string[] data;
  

  public NGJson(string text)
  {
    data = text.Split( new char[]{'}'} );
  }

  public int GetCount()
  {
    return data.Length - 1;
  }

  public string GetData(int index, string key)
  {
    // Requires exactly one space after the colon. In the chunk {"id": 7, "tag": "ab", the key id
    // gives 7 and tag gives ab after the quote split. A missing key gives string.Empty.
    string[] temp = data[ index ].Split( new string[]{"\"" + key + "\": "}, StringSplitOptions.None );
    if ( temp.Length > 1 && temp[ 1 ] != null )
    {
      string[] temp2 = temp[ 1 ].Split( new char[]{','} );
      if (temp2[0][0] == '"')
      {
        string[] temp3 = temp[1].Split( new char[]{'"'} );
        temp2[ 0 ] = temp3[ 1 ];
      }
      return temp2[ 0 ];
    }
    return string.Empty;		
  }
}
