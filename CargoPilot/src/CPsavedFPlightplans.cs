/*
 * Holds a shared static list of saved flight plan names, which getList clears and refills with the
 * upper-cased base names of the .txt files in the flight plans directory.
 */
using System;
using System.Collections.Generic;
using MsgFile;
using ZenlavoUtils;
using System.IO;

class CPsavedFPlightplans
{

    public static List<string> FPList = new List<string>();

    public static void getList()
    {
        FPList.Clear();
        string fn;

        //Get existing flightplans
        DirectoryInfo dirFP = new DirectoryInfo(FileMgr.getPath(FileMgr.DirType.CPDirFlightplans));
        foreach (FileInfo FPFile in dirFP.GetFiles("*.txt"))
        {
            fn = Path.GetFileNameWithoutExtension(FPFile.Name).ToUpper();
            FPList.Add(fn);
        }
    }

}
