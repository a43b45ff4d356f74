/*
 * Reads and writes a building as a binary file by handing a BinaryReader or BinaryWriter to the
 * building's own load or save. Both methods close the reader or writer and the stream in a finally
 * block, so the file is released even when the building throws partway. Only save appends ".wlan";
 * load opens the name exactly as given.
 */
using System;
using System.IO;

namespace n_wvis_core
{
    public abstract class c_archiver
    {
        public static c_building load(string sFileName)
        {
            FileStream WVLFileStream = new FileStream(sFileName, FileMode.Open);
            BinaryReader WVLReader = new BinaryReader(WVLFileStream);

            c_building cBuilding = new c_building();
            try
            {
                cBuilding.load(WVLReader);
            }
            finally
            {
                WVLReader.Close();
                WVLFileStream.Close();
            }

            return cBuilding;
        }

        public static void save(string sFileName, i_building cBuilding, bool bOverwrite)
        {
            //Add extension
            if (!sFileName.EndsWith(".wlan")) { sFileName = sFileName + ".wlan"; }

            FileStream WVLFileStream;

            // Create replaces an existing file, while CreateNew throws an IOException if the file
            // already exists, so a false bOverwrite leaves existing data untouched.
            if (bOverwrite)
            {
                WVLFileStream = new FileStream(sFileName, FileMode.Create);
            }
            else
            {
                WVLFileStream = new FileStream(sFileName, FileMode.CreateNew);
            }
            
            BinaryWriter WVLWriter = new BinaryWriter(WVLFileStream);

            try
            {
                cBuilding.save(WVLWriter);
            }
            finally
            {
                WVLWriter.Close();
                WVLFileStream.Close();
            }
        }
    }
}
