/*
 * Loads a gzip-compressed embedded resource of group parameters once, in the static constructor,
 * into a table keyed by size, then hands out entries chosen by size range through GetModuli.
 * GetModuliFilename locates the resource, and each line is parsed into a Moduli object and grouped
 * in a SortedList. After that load the table is only read, so every lookup sees the state the
 * one-time load left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util;
using EnterpriseDT.Net.FtpServer.Ssh.Kex;

namespace EnterpriseDT.Net.FtpServer.Ssh {
    /// <summary> 
    /// Reads moduli from a resource file and provides access to 
    /// them.
    /// </summary>
    internal class ModuliStore { 	   
        private static Logger				log; // class logger
        private static string 				moduliResourceName = "moduli";
        /// <summary>
        /// Each key is a line's fifth field plus one, and each key holds every parsed entry of that
        /// size in file order.
        /// </summary>
        private static SortedList<int, IList<Moduli>>	moduliBySize;
        
        /// <summary> 
        /// Static intialization of class. Reads values from resource file.
        /// </summary>
        static ModuliStore() {
            log = EnterpriseDT.Util.Debug.Logger.GetLogger("Moduli");
            moduliBySize = new SortedList<int, IList<Moduli>>();
            string moduliFile = GetModuliFilename(); 
            StreamReader reader = null;
            string line = null;
            try {					
                // Any failure opening or decompressing the resource, including a missing resource
                // name, is caught below and logged. The table then keeps whatever lines were
                // already read, possibly none.
                reader = new StreamReader(new GZipStream(
                    Assembly.GetExecutingAssembly().GetManifestResourceStream(moduliFile), CompressionMode.Decompress));
                // read all of the moduli
                while ((line = reader.ReadLine()) != null) { 
                    line = line.Trim(); 
                    if (!line.StartsWith("#")) { 
                        string[] fields=line.Split(new char[]{' ', '\t'}); 
                        try { 
                            // Fields are split on single spaces or tabs, and the zero-based fields
                            // 4, 5 and 6 hold the minimum, the maximum and the hex value. Example:
                            // a minimum field of 2047 is stored under key 2048.
                            int min = Int32.Parse(fields[4]); 
                            min = min + 1; 
                            int max = Int32.Parse(fields[5]); 
                            BigInteger n = new BigInteger(fields[6], 16); 
                            Moduli dh = new Moduli(min, max, n); 
                            IList<Moduli> l; 
                            if (moduliBySize.ContainsKey(min)) { 
                                l = moduliBySize[min]; 
                            } else { 
                                l = new List<Moduli>(); 
                                moduliBySize.Add(min, l); 
                            } 
                            l.Add(dh); 
                        } catch (Exception) { 
                            // A bad line is logged and skipped, so one malformed entry does not
                            // stop the rest of the file from loading.
                            log.Warn("Failed to parse moduli line: "+line); 
                        } 
                    } 					
                }					
            } catch (Exception e){
                log.Error("Failed to read moduli file", e);				
            } finally {
                if (reader != null) { 
                    try { 
                        reader.Close(); 
                    } catch (Exception) { } 
                }  
            }			
        }
		
        /// <summary>
        /// Picks the key within [min, max] that is at least n and closest to n, then returns a
        /// random entry of that size. Example: with keys 1024, 2048 and 4096, min 1024 and max
        /// 8192, n 2048 gives 2048; with n 8000 no key qualifies, and the largest key, 4096, is
        /// used.
        /// </summary>
        internal static Moduli GetModuli(int min, int max, int n) {
            IList<int> keys = moduliBySize.Keys; 
            int found = int.MinValue; 					
            foreach (int s in keys) { 
                if (s >= min && s <= max && s >= n) { 
                    if (Math.Abs(s-n) < Math.Abs(found-n)) { 
                        found = s; 
                    } 
                } 
            } 
            // If the table is empty, found stays int.MinValue and the lookup below throws
            // KeyNotFoundException.
            if (found < 0) { 
                // if we can't find it, we take the largest available 
                foreach (int s in keys) { 
                    if (s > found) { 
                        found = s; 
                    } 
                } 
            }            
            IList<Moduli> vals = moduliBySize[found]; 
            // A new Random on each call spreads choices across entries of equal size.
            Random rg = new Random(); 
            int i = rg.Next(0, vals.Count); 
            return vals[i]; 			
        }		

        /// <summary>
        /// Find the moduli file stored in resources
        /// </summary>
        /// <returns>The name of the moduli resource, or null if not found</returns>
        private static string GetModuliFilename() {
            // Matching is a case-insensitive substring test, so the first resource whose name
            // contains "moduli" is used, whatever its namespace prefix.
            foreach (string rstr in Assembly.GetExecutingAssembly().GetManifestResourceNames()) {
                if (rstr.ToLower().Contains(moduliResourceName)) {
                    return rstr;
                }
            }
            return null;
        }
    }
}
