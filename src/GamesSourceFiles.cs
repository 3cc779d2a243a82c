/*
 * Finds a text asset by exact name in an inspector-assigned list and returns its text. GetFile
 * logs an error and returns an empty string when the list is empty or when no asset has a matching
 * name. FileIndex only stores an index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GamesSourceFiles
{
    #region Interface
    public List<TextAsset> gameTextFiles;    
    #endregion

    #region Members
    private int m_file_index;    
    #endregion

    #region Properties
    public int FileIndex { get { return m_file_index; } set { m_file_index = value; } }    
    #endregion

    #region Functions
    private TextAsset GameWithName(string name)
    {
        // This is a linear scan, so with duplicate names the first match in list order wins.
        foreach(TextAsset game in gameTextFiles)
        {
            if (game.name.Equals(name))
                return game;
        }

        Debug.LogError( "No game was found with name " + name );
        return null;
    }

    public string GetFile(string name)
    {
        if (gameTextFiles.Count == 0)
        {
            Debug.LogError("No TextAssets have been assigned in the inspector for gameSources");
            return string.Empty;
        }

        TextAsset game = GameWithName(name);
        if (game == null)
            return string.Empty;

        return game.text;
    }
    #endregion
}
