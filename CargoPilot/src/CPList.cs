/*
 * A list of strings that loads from and saves to a text file, one line per item.
 */
using System.Collections.Generic;

using System.IO;

class CPList<T> : List<string>
{
    #region "I/O stuff"

    /// <summary>
    /// Appends lines to what is already in the list, and returns false, adding nothing, when the
    /// file is missing.
    /// </summary>
    public bool loadFromFile(string fn)
    {
        if (!File.Exists(fn))
        {
            return false;
        }

        string thisPath;

        StreamReader SR = new StreamReader(fn);
        while ((thisPath = SR.ReadLine()) != null)
            Add(thisPath);

        SR.Close();

        return true;
    }

    public bool saveToFile(string fn)
    {
        if (!Directory.Exists(Path.GetDirectoryName(fn)))
        {
            return false;
        }

        StreamWriter SR = new StreamWriter(fn);

        foreach (string str in this)
            SR.WriteLine(str);

        SR.Close();

        return true;
    }

    #endregion
}
