/*
 * Loads airport data for a whole installation, in one of two ways. Normally it scans the scenery
 * configuration for active areas and reads each area's Scenery folder through a per-folder binary
 * cache. In unchecked cache mode it reads every cache file in the work directory instead. All
 * state lives in static fields that loadAirports sets at the start and the private helpers share,
 * so only one load at a time can use them. Each folder is parsed into its own collections, saved
 * as one cache file, then merged into the shared airport, name and ILS collections before names
 * and ILS data are combined into the airports.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    public class BglFiles
    {
		/// <summary>
		/// Prefix that marks area sections in the configuration file. It is also stripped off when
		/// section numbers are compared.
		/// </summary>
		const string Area = "Area.";
        /// <summary>
        /// Appended to each area path to get the folder that is searched for BGL files.
        /// </summary>
        const string ScenerySubDir = "Scenery";
        #region Delegates

        public delegate void BglFileStatus(string status);
        public delegate void BglFileOK(string bglFile);
        public delegate void BglFileWrongType(string bglFile);
        public delegate void BglFileException(string bglFile, string errText);
        public delegate void BglFileProgress(int nrDirsTotal, int nrDirsProcessed);

        #endregion
        #region Members

        private static DirAirportData _airports;
        private static DirNamelist _namelist;
        private static DirIls _ilsData;

        static List<string> _bglDirs;
        static BglFileStatus _fileStatus;

        static BglFileOK _fileOK;
        static BglFileWrongType _fileWrongType;
        static BglFileException _fileException;
        static BglFileProgress _progress;
        static DirectoryInfo _workdir;
        /// <summary>
        /// Decides how readCacheFile treats an existing cache; it is set once per load.
        /// </summary>
        static LoadMode _mode;

        #endregion
        #region public interface
        /// <summary>
        /// Loads an array of airport objects from the given installation 
        /// </summary>
        /// <param name="FSSceneryFileName">The path to the scenery configuration file, with the complete path</param>
        /// <param name="workdirName">The path to the directory where the cache files are kept</param>
        /// <param name="airports">Target array where the airport data will be stored</param>
        
        #region overloaded public interface
        public static void loadAirports(string FSSceneryFileName, string workdirName, DirAirportData airports, LoadMode mode, BglFileProgress progress)
        {
            // Passes null for every optional callback; each helper checks its callback for null
            // before calling it.
            loadAirports(FSSceneryFileName, workdirName, airports, mode, progress, null, null, null, null);
        }
        public static void loadAirports(string FSSceneryFileName, string workdirName, DirAirportData airports, LoadMode mode, BglFileProgress progress, BglFileStatus fileStatus, BglFileOK fileOK, BglFileWrongType fileWrongType, BglFileException fileException)
        {
            #region common setup
            // If the work directory is missing, the method returns before any state is set, so the
            // target collection is left untouched and no callback runs.
            _workdir = new DirectoryInfo(workdirName);
            if (_workdir.Exists == false)
                return;
            _airports = airports;
            _namelist = new DirNamelist();
            _ilsData = new DirIls();
            // Reset so that a list from a previous call is never reused; getBglDirs builds a fresh
            // one.
            _bglDirs = null;
            _fileStatus = fileStatus;
            _fileOK = fileOK;
            _fileWrongType = fileWrongType;
            _fileException = fileException;
            _progress = progress;
            _mode = mode;
            #endregion

            // In this mode the scenery configuration file is never opened; only the existing cache
            // files count.
            if (mode == LoadMode.ReadCacheUnchecked)
            {
                analyzeBinDir(_workdir.FullName);
            }
            else
            {
                #region read m-file
                FileInfo sb = new FileInfo(FSSceneryFileName);
                // A missing configuration file also ends the load silently, before any combining.
                if (sb.Exists == false)
                    return;
            
                getBglDirs(sb);
                #endregion
                #region analyse each directory
                // Maps each scenery folder to its cache file name. The mapping is saved once,
                // after all folders are analysed.
                BglCache bglCache = new BglCache(_workdir.FullName);

                // Progress is first reported as (total, 0), then after each folder as (total, j +
                // 1). With three folders the calls are (3,0), (3,1), (3,2), (3,3).
                if (_progress!=null)
                    _progress(_bglDirs.Count, 0);
                for (int j = 0; j < _bglDirs.Count; j++)
                {
                    if (_fileStatus != null)
                        _fileStatus("Analyzing dir " + _bglDirs[j] );
                    analyzeDir(_bglDirs[j], bglCache);
                    if (_progress != null)
                        _progress(_bglDirs.Count, j + 1);
                }
                bglCache.save();
                #endregion
            }
            #region update airport data
            if (_fileStatus != null)
                _fileStatus("Combining data");
            // Runs in both branches, after every folder's data has been merged into the shared
            // collections.
            BglFile.combineAirportData(_airports, _namelist, _ilsData);
            if (_fileStatus != null)
                _fileStatus("finished");
            #endregion
    }
        #endregion
        #endregion
        #region private methods

        /// <summary>
        /// Collects active area sections that have a positive layer and a path, orders them by
        /// layer, and turns each path into an absolute Scenery folder. Sections whose Layer is
        /// missing, zero or negative are skipped, as are those with neither Local nor Remote set.
        /// </summary>
        static void getBglDirs(FileInfo FSSceneryFile)
        {
            if (_fileStatus != null)
                _fileStatus("collecting BGL directories");
            _bglDirs = new List<string>();
            List<LayerAndPath> addOnDirs = new List<LayerAndPath>();
            
            // read the install sections
            ZenlavoUtils.TIniFile.TIni ini = new ZenlavoUtils.TIniFile.TIni(FSSceneryFile.FullName);
            ini.BufferLen = 32767;                  // allow for very long sections
            Array fields = new string[0];
            // The section names come back through the ref parameter, replacing the empty array.
            ini.ReadSections(ref fields);           // get section names
            foreach (string section  in fields)     // iterate for each section
            {
                // Case-insensitive, so "AREA.001" and "area.001" both qualify.
                if ( section.StartsWith(Area, StringComparison.InvariantCultureIgnoreCase))
                {
                    string active = ini.ReadString(section, "Active", "false");
                    if ( active.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        int Layer = ini.ReadInteger(section, "Layer", -1);
                        if (Layer > 0)
                        {
                            string path = ini.ReadString(section, "Local");
                            // Local wins; Remote is read only when Local is empty.
                            if (path.Length == 0)
                                path = ini.ReadString(section, "Remote");      
                            if (path.Length !=0)
                                addOnDirs.Add(new LayerAndPath(section, (uint) Layer, path));
                        }
                    }
                }
            }

            // sort into layer order
            addOnDirs.Sort();
            // parse the layer paths
            // the section order will be ignored at this time
            foreach ( LayerAndPath addOn in addOnDirs)
            {
                string sceneDir = addOn.path;
                // A relative path is resolved against the configuration file's own folder. For
                // example, "Addon\X" beside a configuration file in "C:\Sim" becomes
                // "C:\Sim\Addon\X\Scenery" after the next line.
                if (!Path.IsPathRooted(sceneDir))
                    sceneDir = Path.Combine(FSSceneryFile.DirectoryName, sceneDir);
                sceneDir = Path.Combine(sceneDir, ScenerySubDir);
                _bglDirs.Add(sceneDir);
            }
        }

        /// <summary>
        /// Sort key for one area: ascending layer first, then the numeric suffix of the section
        /// name.
        /// </summary>
        private class LayerAndPath : IComparable
        {
            string _section;
            uint _layer;
            string _path;

            public LayerAndPath(string section, uint layer, string path)
            {
                _section=section;
                _layer=layer;
                _path=path;
            }
            public string path { get { return _path;  }}
            /// <summary>
            /// When the layers match, falls back to the number after "Area.": "Area.010" against
            /// "Area.2" compares 10 with 2, so Area.2 sorts first. If either suffix is not a valid
            /// Int16, both become 0 and the pair counts as equal.
            /// </summary>
            public int CompareTo(object o)
            {
                // The cast throws InvalidCastException for an object that is not a LayerAndPath;
                // the sorted list holds only this type.
                LayerAndPath lp = (LayerAndPath)o;
                if (_layer != lp._layer)
                    return _layer.CompareTo(lp._layer);
                else
                {
                    // we have to look through the section names
                    // heavy overhead but who cares?
                    if (_section.StartsWith(Area, StringComparison.InvariantCultureIgnoreCase) &&
                        lp._section.StartsWith(Area, StringComparison.InvariantCultureIgnoreCase))
                    {
                        string s = _section.Substring(Area.Length);
                        string slp = lp._section.Substring(Area.Length);
                        Int16 i = 0,j=0;
                        try
                        {
                            i = Convert.ToInt16(s);
                            j = Convert.ToInt16(slp);
                        }
                        catch
                        {
                            i = 0; j = 0;
                        }
                        return i.CompareTo(j);
                    }
                }   
                // Reached when the layers match but either section name lacks the prefix.
                return 0; // equal!
            }
        }

        #region reading cache files
        
        /// <summary>
        /// Reads every *.bin file in the directory without comparing it against any scenery folder,
        /// and skips the stored folder info. As in analyzeDir, data is gathered into local
        /// collections first and then merged into the shared ones.
        /// </summary>
        private static void analyzeBinDir(string searchDir)
        {

            DirAirportData airports = new DirAirportData();
            DirNamelist namelist = new DirNamelist();
            DirIls ilsData = new DirIls();
            DirectoryInfo di = new DirectoryInfo(searchDir);
            if (di.Exists == false)
                return;
            FileInfo[] files = di.GetFiles("*.bin");
            Array.Sort(files, (a, b) => string.CompareOrdinal(a.Name, b.Name)); // name order, as Windows lists them: lower layers first
            foreach (FileInfo file in files)
            {
                string cacheFilename = file.FullName;
                readCacheFile(cacheFilename,  airports, namelist, ilsData);
            }
            // An exception while adding an airport is reported under that airport's key, and the
            // loop continues with the next airport.
            foreach ( KeyValuePair<string, BglAirportData> a in airports)
            {
                try
                {
                    _airports.Add(a.Key, a.Value);
                }
                catch ( Exception ex)
                {
                    if (_fileException != null)
                        _fileException(a.Key + " add airport", ex.Message);
                }
            }

            foreach (KeyValuePair<string,string[]> n in namelist)
            {
                _namelist.Add(n.Key, n.Value);
            }
            foreach ( KeyValuePair<string, IlsData> i in ilsData)
            {
                // DirIls.Add assigns by key, so a later file's entry replaces an earlier one with
                // the same key.
                _ilsData.Add(i.Key, i.Value);
            }
        }
        #endregion
        #region analyse bgl files
        /// <summary>
        /// Analyze a dirctory for BGL files, read the airport data and update the airport data accordingly
        /// </summary>
        /// <param name="dirName">The dirctory to analyze</param>
        /// <param name="bglDict">Maps the scenery directory to its cache file</param>
        private static void analyzeDir(string dirName, BglCache bglDict)
        {
            // A folder that does not exist contributes nothing and is not reported.
            DirectoryInfo di = new DirectoryInfo(dirName);
            if (di.Exists == false)
                return;

            FileInfo[] files = di.GetFiles("*.bgl");
            // Fresh collections for each folder, so the cache file written below holds only this
            // folder's data.
            DirAirportData airports = new DirAirportData();
            DirNamelist namelist = new DirNamelist();
            DirIls ilsData = new DirIls();

            string cacheFilename = bglDict.mapSceneryDir(dirName);
            // Returns false in ReadFiles mode, for a missing cache, for a changed folder in
            // checked mode, or on any read error. In those cases the BGL files are parsed and a
            // new cache is written.
            bool cacheFound = readCacheFile(cacheFilename, files, airports, namelist, ilsData);
            if (!cacheFound)
            {
                readBglFiles(files, airports, namelist, ilsData);
                saveCacheFile(cacheFilename, files, airports, namelist, ilsData);
            }

            foreach ( KeyValuePair<string, BglAirportData> a in airports)
            {
                try
                {
                    // Same per-key reporting as in analyzeBinDir.
                    _airports.Add(a.Key, a.Value);
                }
                catch ( Exception ex)
                {
                    if (_fileException != null)
                        _fileException(a.Key + " add airport", ex.Message);
                }
            }

            foreach (KeyValuePair<string,string[]> n in namelist)
            {
                _namelist.Add(n.Key, n.Value);
            }
            foreach ( KeyValuePair<string, IlsData> i in ilsData)
            {
                // ILS entries merge by key, with a later folder replacing an earlier one.
                _ilsData.Add(i.Key, i.Value);
            }
        }
        
        /// <summary>
        /// The cache layout is folder info, then airports, names and ILS, in the order
        /// saveCacheFile writes them. In ReadCacheChecked mode the stored folder info must compare
        /// equal to one built from the current BGL files; otherwise the cache is ignored.
        /// </summary>
        private static bool readCacheFile(string cacheFilename, FileInfo[] files, DirAirportData airports, DirNamelist namelist, DirIls ilsData)
        {
            bool ret = true;
            if (_mode == LoadMode.ReadFiles)
                return false;

            // check if bin file created, otherwise ignore cache waas wrong
            FileInfo cacheFile = new FileInfo(cacheFilename);
            if (!cacheFile.Exists)
                return false;

            // check for same content
            BglDirInfo actualDirInfo = new BglDirInfo(files);
            // Declared outside the try, so finally can close whichever of the two was opened.
            FileStream stream = null;
            BinaryReader reader = null;
            try
            {
                stream = new FileStream(cacheFilename, FileMode.Open, FileAccess.Read);
                reader = new BinaryReader(stream);
                // Always read, even when no comparison is made, because the collections follow it
                // in the stream.
                BglDirInfo fileInfo = new BglDirInfo(reader);
                if (_mode == LoadMode.ReadCacheChecked)
                {
                    int cmp = fileInfo.CompareTo(actualDirInfo);
                    if (cmp != 0)
                        ret = false;
                }
                if (ret)
                {
        
                    airports.load(reader);
                    namelist.load(reader);
                    ilsData.load(reader);
                    ret = true;
                    if (_fileOK != null)
                        _fileOK(cacheFilename);
                }
            }
            catch ( Exception ex)
            {
                if (_fileException != null)
                    _fileException(cacheFilename, ex.Message);
                // Any exception, including an id mismatch thrown by a load method, is reported,
                // and the cache is treated as unusable.
                ret = false;
            }
            finally
            {
                if (reader != null) reader.Close();
                if (stream != null) stream.Close();
            }

            return ret;
        }

        /// <summary>
        /// Variant for reading the work directory directly: no mode check and no comparison with
        /// scenery files.
        /// </summary>
        private static bool readCacheFile(string cacheFilename, DirAirportData airports, DirNamelist namelist, DirIls ilsData)
        {
            bool ret = true;
            
            // check if bin file created, otherwise ignore cache waas wrong
            FileInfo cacheFile = new FileInfo(cacheFilename);
            if (!cacheFile.Exists)
                return false;

            FileStream stream = null;
            BinaryReader reader = null;
            try
            {
                stream = new FileStream(cacheFilename, FileMode.Open, FileAccess.Read);
                reader = new BinaryReader(stream);
                new BglDirInfo(reader); // skip unused storage
                if (ret)
                {
                    airports.load(reader);
                    namelist.load(reader);
                    ilsData.load(reader);
                    ret = true;
                    if (_fileOK != null)
                        _fileOK(cacheFilename);
                }
            }
            catch (Exception ex)
            {
                if (_fileException != null)
                    _fileException(cacheFilename, ex.Message);
                ret = false;
            }
            finally
            {
                if (reader != null) reader.Close();
                if (stream != null) stream.Close();
            }

            return ret;
        }
        /// <summary>
        /// Writes the stream format readCacheFile expects: folder info built from the same files
        /// that were parsed, then the three collections.
        /// </summary>
        private static void saveCacheFile(string cacheFilename, FileInfo[] files, DirAirportData airports, DirNamelist namelist, DirIls ilsData)
        {
            // dump out to bin file
            MemoryStream stream = null;
            BinaryWriter writer = null;
            BglDirInfo dirInfo = new BglDirInfo(files);
            try
            {
                stream = new MemoryStream();
                writer = new BinaryWriter(stream);
                dirInfo.dump(writer);
                airports.dump(writer);
                namelist.dump(writer);
                ilsData.dump(writer);
                // Overwrites an existing cache file in one piece, so a failed write ends here.
                File.WriteAllBytes(cacheFilename, stream.ToArray());
            }
            catch (Exception ex)
            {
                // reported like a file's failure, so the folders after it are still loaded
                if (_fileException != null)
                    _fileException(cacheFilename, ex.Message);
            }
            finally
            {
                if (writer != null) writer.Close();
                if (stream != null) stream.Close();
            }
        }

        /// <summary>
        /// Parses each BGL file into the per-folder collections. A false result is reported through
        /// the wrong-type callback. A file that throws is reported through the exception callback,
        /// and the loop moves on to the next file.
        /// </summary>
        private static void readBglFiles(FileInfo[] files, DirAirportData airports, DirNamelist namelist, DirIls ilsData)
        {
            foreach (FileInfo file in files)
            {
                try
                {
                    bool ok = BglFile.extractAirports(file.FullName, airports, namelist, ilsData);
                    // status callback for file
                    if (ok)
                    {
                        if (_fileOK != null)
                            _fileOK(file.FullName);
                    }
                    else
                    {
                        if (_fileWrongType != null)
                            _fileWrongType(file.FullName);
                    }
                }
                catch (Exception ex)
                {
                    if (_fileException != null)
                        _fileException(file.FullName, ex.Message);
                }
            }
        }
        #endregion
        #endregion
        #region enums
        /// <summary>
        /// Modes how existing cahe files shoupld be treated
        /// </summary>
        public enum LoadMode
        {
            /// <summary>
            /// cache is ignored, loads Scenery directory and creates/overwrites cache file
            /// </summary>
            ReadFiles,
            /// <summary>
            /// checks if cached file for directory is available. If yes the cache will be read otherwise the
            /// the files are loaded and stored back in the cache. Teh time and size of cach and scenery file must match
            /// </summary>
            ReadCacheChecked,
            /// <summary>
            /// checks if cached file for directory is available. If yes the cache will be read otherwise the
            /// the files are loaded and stored back in the cache
            /// </summary>
            ReadCacheUnchecked
        }

        #endregion
    }
}
