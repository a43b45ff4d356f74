/*
 * Exports a building's interpolation results as a small static HTML site. The constructor fills
 * templates from the parent's templates folder into index.html and one <floor>.html page per
 * floor. It does this line by line, using search to find $-tokens and string Replace to fill them
 * from WLANParent's building, interpolator and file path. A floor menu snippet, floor_menu.txt, is
 * expanded once per floor wherever $FLOORMENU appears. createImages renders each floor into
 * <floor>.jpg, the name the pages use for $FLOORIMAGE. It temporarily switches WLANParent.floor to
 * do so. copyFiles copies a directory tree, and both it and createImages are separate calls from
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using DalviRix;

namespace n_wlan_visualizer
{
    /// <summary>
    /// Page, image and copy output all come from state on the WLANVisualizer passed in: building,
    /// floor, buildingFilePath and sTemplatesPath. Pages are written during construction, and the
    /// public methods are called afterwards.
    /// </summary>
    public class c_export
    {
        /// <summary>
        /// Parent window that supplies the building and its floors, the interpolator settings, the
        /// templates folder and the building file path. createImages also changes its current floor
        /// for a while.
        /// </summary>
        WLANVisualizer WLANParent;
        string filePath;
        private n_wvis_core.i_building exportBuilding = null;
        /// <summary>
        /// Starts at -1 and goes up by one for every floor-menu entry written. This happens on the
        /// index page and on every floor page, and it is never reset between pages.
        /// </summary>
        int count = -1;

        /// <summary>
        /// Each page is generated only if its template exists in sTemplatesPath. A missing template
        /// skips that page silently, with no message.
        /// </summary>
        public c_export(n_wvis_core.i_building myBuilding, string path, WLANVisualizer parent)
        {
            this.exportBuilding = myBuilding;
            this.WLANParent = parent;

            // Both page writers get the same directory path and join file names to it with a
            // backslash. Index is written before the floor pages. Failures inside each writer show
            // a message box instead of throwing out of the constructor.
            if (File.Exists(WLANParent.sTemplatesPath + @"\index.html"))
                this.createMainFile(path);

            if (File.Exists(WLANParent.sTemplatesPath + @"\floor.html"))
                this.createFloorFile(path);

        }

        /// <summary>
        /// Streams index.html from the template into sDir\index.html. Each template line is written
        /// once, after every token in sTokens has been tried against it. Only $CONTENT,
        /// $BUILDINGNAME, $HEADTITLE, $YEAR and $FLOORMENU are filled here; any other listed token
        /// stays literal in the output.
        /// </summary>
        private void createMainFile(string sDir)
        {
            StreamReader IStreamReader_Reader = null;
            StreamWriter IStreamWriter_Writer = null;
            StreamReader IStreamReader_ReaderFloor = null;

            try
            {
                // The writer is created before the template is opened. If opening the template
                // then fails, the freshly created index.html is left behind empty and closed.
                IStreamWriter_Writer = File.CreateText(sDir + @"\index.html");
                IStreamReader_Reader = new StreamReader(WLANParent.sTemplatesPath + @"\index.html");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                if (IStreamWriter_Writer != null) IStreamWriter_Writer.Close();
                return;
            }
            // Tokens are tried in this order against the same, already modified line, so one line
            // may hold several tokens. Replace swaps every occurrence of a token on that line, not
            // just the first.
            string[] sTokens = {"$FLOORIMAGE","$CONTENT","$BUILDINGNAME","$FLOORMENU","$HEADTITLE",
                             "$COUNT","$AHREF","$FLOORNAME","$YEAR","$TITLE"};

            string sLine = "";
            while ((sLine = IStreamReader_Reader.ReadLine()) != null)
            {
                if (sLine != null)
                {
                    foreach (string sWord in sTokens)
                    {
                        // Plain ordinal substring test. For example, the line
                        // "<h1>$BUILDINGNAME</h1>" matches "$BUILDINGNAME" and then goes through
                        // that token's case.
                        if (search(sLine, sWord))
                        {
                            switch (sWord)
                            {
                                case "$CONTENT":
                                    {
                                        // Keeps only the text after the last backslash, e.g.
                                        // "C:\plans\house" gives "house". A path with no backslash
                                        // is used whole.
                                        string[] sBuildingFileNameSplit = WLANParent.buildingFilePath.Split('\\');
                                        string sContent = "<p><b>Building File Name: </b>" + sBuildingFileNameSplit[sBuildingFileNameSplit.Length - 1] + "</p>";
                                        string sTyp = "<p><b>Interpolation Method: </b>";
                                        string sDistCoeff = "<p><b>Distance Koefficient: </b>";
                                        string sRelDist = "<p><b>Relevance Distance: </b>";
                                        string sInvRad = "<p><b>Invalidate Range: </b>";
                                        string sStepW = "<p><b>Step width: </b>";
                                        string sTableColors = "<p><table border=\"0\"><tr height=\"20\"><td><b>100% Color</b></td>";
                                        // The cast throws InvalidCastException if the building's
                                        // interpolator is some other i_interpolator type, and
                                        // nothing here catches it.
                                        n_wvis_core.c_interpolator myInterpolator = (n_wvis_core.c_interpolator)WLANParent.building.Interpolator;
                                        // The four checks compare against distinct enum values, so
                                        // at most one of them appends a name. For any other value,
                                        // the label is left without a name or closing tag.
                                        if (myInterpolator.PredictFunction == n_wvis_core.c_interpolator.ePredictTypes.Linear)
                                            sTyp += "Linear</p>";
                                        if (myInterpolator.PredictFunction == n_wvis_core.c_interpolator.ePredictTypes.Exp)
                                            sTyp += "Exponential</p>";
                                        if (myInterpolator.PredictFunction == n_wvis_core.c_interpolator.ePredictTypes.Constant)
                                            sTyp += "Constant</p>";
                                        if (myInterpolator.PredictFunction == n_wvis_core.c_interpolator.ePredictTypes.Square)
                                            sTyp += "Square</p>";
                                        sDistCoeff += Convert.ToString(myInterpolator.DistanceCoefficient) + "</p>";
                                        sRelDist += Convert.ToString(myInterpolator.RelevanceDistance) + "</p>";
                                        sInvRad += Convert.ToString(myInterpolator.InvalidateRange) + "</p>";
                                        sStepW += Convert.ToString(myInterpolator.StepWidth) + "</p>";
                                        // Each color becomes a 50-pixel swatch cell. For example,
                                        // Color100 with R=255, G=0, B=0 yields
                                        // style="background-color:rgb(255,0,0);".
                                        sTableColors += "<td width=\"50\" style=\"background-color:rgb("
                                            + Convert.ToString(myInterpolator.Color100.R) + "," + Convert.ToString(myInterpolator.Color100.G) + "," + Convert.ToString(myInterpolator.Color100.B) + ");\"></td></tr>";
                                        sTableColors += "<tr height=\"20\"><td><b>50% Color</b></td><td width=\"50\" style=\"background-color:rgb("
                                            + Convert.ToString(myInterpolator.Color050.R) + "," + Convert.ToString(myInterpolator.Color050.G) + "," + Convert.ToString(myInterpolator.Color050.B) + ");\"></td></tr>";
                                        sTableColors += "<tr height=\"20\"><td><b>0% Color</b></td><td width=\"50\" style=\"background-color:rgb("
                                            + Convert.ToString(myInterpolator.Color0.R) + "," + Convert.ToString(myInterpolator.Color0.G) + "," + Convert.ToString(myInterpolator.Color0.B) + ");\"></td></tr></table></p>";

                                        // The whole settings block is inserted as one string. It
                                        // therefore lands on the single output line that held
                                        // $CONTENT.
                                        sLine = sLine.Replace("$CONTENT", (sContent + sTyp + sDistCoeff + sRelDist + sInvRad + sStepW + sTableColors));
                                        break;
                                    }
                                case "$BUILDINGNAME":
                                    {
                                        sLine = sLine.Replace("$BUILDINGNAME", WLANParent.building.Name);
                                        break;
                                    }
                                case "$HEADTITLE":
                                    {
                                        sLine = sLine.Replace("$HEADTITLE", "Interpolation results");
                                        break;
                                    }
                                case "$YEAR":
                                    {
                                        // Convert.ToString(DateTime.Now) gives the full current
                                        // date and time in the current culture's format, not only
                                        // the year.
                                        sLine = sLine.Replace("$YEAR", Convert.ToString(DateTime.Now));
                                        break;
                                    }
                                case "$FLOORMENU":
                                    {
                                        // The token is removed first, and the menu lines are then
                                        // written straight to the writer inside this loop. As a
                                        // result, all menu entries appear in the output before the
                                        // rest of this template line, which is written only after
                                        // the token loop.
                                        sLine = sLine.Replace("$FLOORMENU", "");
                                        // The foreach casts each element the building yields to
                                        // c_floor, so any other element type throws
                                        // InvalidCastException here.
                                        foreach (n_wvis_core.c_floor myFloor in WLANParent.building)
                                        {
                                            count++;
                                            try
                                            {
                                                // floor_menu.txt is reopened for every floor, so the
                                                // whole snippet is emitted once per floor in
                                                // building order. If it cannot be opened, the method
                                                // closes the page written so far and returns early.
                                                IStreamReader_ReaderFloor = new StreamReader(WLANParent.sTemplatesPath + @"\floor_menu.txt");
                                            }
                                            catch (Exception ex)
                                            {
                                                MessageBox.Show(ex.Message);
                                                IStreamWriter_Writer.Close();
                                                IStreamReader_Reader.Close();
                                                return;
                                            }

                                            string sLineFloor = "";
                                            while ((sLineFloor = IStreamReader_ReaderFloor.ReadLine()) != null)
                                            {
                                                if (sLineFloor != null)
                                                {
                                                    // On the index page every token in sTokens is tried
                                                    // against the menu snippet. That includes
                                                    // $FLOORIMAGE and $TITLE, which the floor pages
                                                    // leave untouched in their menus.
                                                    foreach (string sWordFloor in sTokens)
                                                    {
                                                        if (search(sLineFloor, sWordFloor))
                                                        {
                                                            switch (sWordFloor)
                                                            {
                                                                case "$COUNT":
                                                                    {
                                                                        // $COUNT receives the floor name, not a number. For
                                                                        // a floor named "EG", $AHREF becomes "EG.html",
                                                                        // which is the page createFloorFile writes for it.
                                                                        sLineFloor = sLineFloor.Replace("$COUNT", myFloor.Name);
                                                                        break;
                                                                    }
                                                                case "$AHREF":
                                                                    {
                                                                        sLineFloor = sLineFloor.Replace("$AHREF", myFloor.Name + ".html");
                                                                        break;
                                                                    }
                                                                case "$FLOORNAME":
                                                                    {
                                                                        sLineFloor = sLineFloor.Replace("$FLOORNAME", myFloor.Name);
                                                                        break;
                                                                    }
                                                                case "$FLOORIMAGE":
                                                                    {
                                                                        sLineFloor = sLineFloor.Replace("$FLOORIMAGE", myFloor.Name + ".jpg");
                                                                        break;
                                                                    }
                                                                case "$TITLE":
                                                                    {
                                                                        sLineFloor = sLineFloor.Replace("$TITLE", myFloor.Name);
                                                                        break;
                                                                    }
                                                            }
                                                        }
                                                    }
                                                    IStreamWriter_Writer.WriteLine(sLineFloor);
                                                }
                                            }
                                            IStreamReader_ReaderFloor.Close();
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                    // The line is written after all tokens were handled. On a $FLOORMENU line,
                    // this comes after the menu entries that were already written.
                    IStreamWriter_Writer.WriteLine(sLine);
                }
            }

            IStreamWriter_Writer.Flush();
            IStreamWriter_Writer.Close();
            IStreamReader_Reader.Close();
        }

        /// <summary>
        /// Writes one page per floor, named &lt;floor name&gt;.html, from the floor.html template.
        /// A fresh template reader and output writer are opened for each floor. $TITLE and
        /// $FLOORIMAGE refer to the page's own floor, while the embedded menu lists every floor of
        /// the building.
        /// </summary>
        private void createFloorFile(string sDir)
        {
            StreamReader IStreamReader_Reader = null;
            StreamWriter IStreamWriter_Writer = null;
            StreamReader IStreamReader_ReaderFloor = null;

            foreach (n_wvis_core.c_floor myFloor in WLANParent.building)
            {
                try
                {
                    // The template is opened before the page is created. If either step fails, the
                    // method returns, so later floors get no page while pages already finished
                    // remain.
                    IStreamReader_Reader = new StreamReader(WLANParent.sTemplatesPath + @"\floor.html");
                    IStreamWriter_Writer = File.CreateText(sDir + @"\" + myFloor.Name + ".html");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    if (IStreamReader_Reader != null) IStreamReader_Reader.Close();
                    return;
                }

                // Same token set as the index page, in a different order. Here $TITLE and
                // $FLOORIMAGE have cases of their own for the page body.
                string[] sTokens = {"$FLOORIMAGE","$TITLE","$BUILDINGNAME","$FLOORMENU","$YEAR",
                                  "$HEADTITLE","$COUNT","$AHREF","$FLOORNAME","$CONTENT"};

                string sLine = "";
                while ((sLine = IStreamReader_Reader.ReadLine()) != null)
                {
                    if (sLine != null)
                    {
                        foreach (string sWord in sTokens)
                        {
                            if (search(sLine, sWord))
                            {
                                switch (sWord)
                                {
                                    case "$CONTENT":
                                        {
                                            string[] sBuildingFileNameSplit = WLANParent.buildingFilePath.Split('\\');
                                            string sContent = "<p><b>Building File Name: </b>" + sBuildingFileNameSplit[sBuildingFileNameSplit.Length - 1] + "</p>";
                                            string sTyp = "<p><b>Interpolation Method: </b>";
                                            string sDistCoeff = "<p><b>Distance Koefficient: </b>";
                                            string sRelDist = "<p><b>Relevance Distance: </b>";
                                            string sInvRad = "<p><b>Invalidate Range: </b>";
                                            string sStepW = "<p><b>Step width: </b>";
                                            string sTableColors = "<p><table border=\"0\"><tr height=\"20\"><td><b>100% Color</b></td>";
                                            n_wvis_core.c_interpolator myInterpolator = (n_wvis_core.c_interpolator)WLANParent.building.Interpolator;
                                            if (myInterpolator.PredictFunction == n_wvis_core.c_interpolator.ePredictTypes.Linear)
                                                sTyp += "Linear</p>";
                                            if (myInterpolator.PredictFunction == n_wvis_core.c_interpolator.ePredictTypes.Exp)
                                                sTyp += "Exponential</p>";
                                            if (myInterpolator.PredictFunction == n_wvis_core.c_interpolator.ePredictTypes.Constant)
                                                sTyp += "Constant</p>";
                                            if (myInterpolator.PredictFunction == n_wvis_core.c_interpolator.ePredictTypes.Square)
                                                sTyp += "Square</p>";
                                            sDistCoeff += Convert.ToString(myInterpolator.DistanceCoefficient) + "</p>";
                                            sRelDist += Convert.ToString(myInterpolator.RelevanceDistance) + "</p>";
                                            sInvRad += Convert.ToString(myInterpolator.InvalidateRange) + "</p>";
                                            sStepW += Convert.ToString(myInterpolator.StepWidth) + "</p>";
                                            sTableColors += "<td width=\"50\" style=\"background-color:rgb("
                                                + Convert.ToString(myInterpolator.Color100.R) + "," + Convert.ToString(myInterpolator.Color100.G) + "," + Convert.ToString(myInterpolator.Color100.B) + ");\"></td></tr>";
                                            sTableColors += "<tr height=\"20\"><td><b>50% Color</b></td><td width=\"50\" style=\"background-color:rgb("
                                                + Convert.ToString(myInterpolator.Color050.R) + "," + Convert.ToString(myInterpolator.Color050.G) + "," + Convert.ToString(myInterpolator.Color050.B) + ");\"></td></tr>";
                                            sTableColors += "<tr height=\"20\"><td><b>0% Color</b></td><td width=\"50\" style=\"background-color:rgb("
                                                + Convert.ToString(myInterpolator.Color0.R) + "," + Convert.ToString(myInterpolator.Color0.G) + "," + Convert.ToString(myInterpolator.Color0.B) + ");\"></td></tr></table></p>";

                                            sLine = sLine.Replace("$CONTENT", (sContent + sTyp + sDistCoeff + sRelDist + sInvRad + sStepW + sTableColors));
                                            break;
                                        }
                                    case "$TITLE":
                                        {
                                            // The page title is the name of the floor this page
                                            // belongs to.
                                            sLine = sLine.Replace("$TITLE", myFloor.Name);
                                            break;
                                        }
                                    case "$BUILDINGNAME":
                                        {
                                            sLine = sLine.Replace("$BUILDINGNAME", WLANParent.building.Name);
                                            break;
                                        }
                                    case "$HEADTITLE":
                                        {
                                            sLine = sLine.Replace("$HEADTITLE", "Interpolation results");
                                            break;
                                        }
                                    case "$YEAR":
                                        {
                                            sLine = sLine.Replace("$YEAR", Convert.ToString(DateTime.Now));
                                            break;
                                        }
                                    case "$FLOORIMAGE":
                                        {
                                            // Points at the image createImages saves as
                                            // Path.Combine(path, name + ".jpg"). The relative link
                                            // only resolves if the images end up in the same
                                            // directory as the pages.
                                            sLine = sLine.Replace("$FLOORIMAGE", myFloor.Name + ".jpg");
                                            break;
                                        }
                                    case "$FLOORMENU":
                                        {
                                            sLine = sLine.Replace("$FLOORMENU", "");
                                            // A separate loop variable keeps myFloor, the page's
                                            // floor, intact while the menu walks all floors. Every
                                            // floor page therefore gets the same full menu,
                                            // including an entry for itself.
                                            foreach (n_wvis_core.c_floor myFloorMenu in WLANParent.building)
                                            {
                                                count++;
                                                try
                                                {
                                                    IStreamReader_ReaderFloor = new StreamReader(WLANParent.sTemplatesPath + @"\floor_menu.txt");
                                                }
                                                catch (Exception ex)
                                                {
                                                    MessageBox.Show(ex.Message);
                                                    IStreamWriter_Writer.Close();
                                                    IStreamReader_Reader.Close();
                                                    return;
                                                }

                                                string sLineFloor = "";
                                                while ((sLineFloor = IStreamReader_ReaderFloor.ReadLine()) != null)
                                                {
                                                    if (sLineFloor != null)
                                                    {
                                                        // Only $COUNT, $AHREF and $FLOORNAME are filled in
                                                        // the menu on floor pages. Any other token in
                                                        // floor_menu.txt is written out literally.
                                                        foreach (string sWordFloor in sTokens)
                                                        {
                                                            if (search(sLineFloor, sWordFloor))
                                                            {
                                                                switch (sWordFloor)
                                                                {
                                                                    case "$COUNT":
                                                                        {
                                                                            sLineFloor = sLineFloor.Replace("$COUNT", myFloorMenu.Name);
                                                                            break;
                                                                        }
                                                                    case "$AHREF":
                                                                        {
                                                                            sLineFloor = sLineFloor.Replace("$AHREF", myFloorMenu.Name + ".html");
                                                                            break;
                                                                        }
                                                                    case "$FLOORNAME":
                                                                        {
                                                                            sLineFloor = sLineFloor.Replace("$FLOORNAME", myFloorMenu.Name);
                                                                            break;
                                                                        }
                                                                }
                                                            }
                                                        }
                                                        IStreamWriter_Writer.WriteLine(sLineFloor);
                                                    }
                                                }
                                                IStreamReader_ReaderFloor.Close();
                                            }
                                            break;
                                        }
                                }
                            }
                        }
                        IStreamWriter_Writer.WriteLine(sLine);
                    }
                }
                // Flush and Close run per floor, since a new writer and reader are created on each
                // pass.
                IStreamWriter_Writer.Flush();
                IStreamWriter_Writer.Close();
                IStreamReader_Reader.Close();
            }
        }

        /// <summary>
        /// Brute-force substring search with 1-based positions i in text and j in word. It returns
        /// true when word occurs anywhere in text, compared character by character. An empty word
        /// returns true at once because j=1 already exceeds m=0. A null text or word throws
        /// NullReferenceException.
        /// </summary>
        private bool search(string text, string word)
        {
            int n = text.Length;
            int m = word.Length;
            int i = 1;
            int j = 1;

            // Goes on while part of word is still unmatched and enough text is left to finish a
            // match from the current start, i - j + 1.
            while (j <= m && i <= (n - m + j))
            {
                // passender Buchstabe
                if (text[i - 1] == word[j - 1])
                {
                    i++;
                    j++;
                }
                else
                {
                    // After a mismatch, restarts one character after the previous start. Trace:
                    // text "ab$Y" with word "$Y" fails at i=1 and i=2, matches '$' at i=3 and 'Y'
                    // at i=4, and ends with j=3 > m=2.
                    i = i - j + 2;
                    j = 1;
                }
            }
            // j only passes m after all m characters matched in a row.
            if (j > m) return true;
            else return false;
        }

        /// <summary>
        /// Draws every floor of the building into a fixed 532x350 JPEG named &lt;floor name&gt;.jpg
        /// inside path. To do this, it makes each floor the parent's current floor and loads that
        /// floor's ground plan before painting. The floor that was current before the call is put
        /// back once the loop has run.
        /// </summary>
        public void createImages(string path, PaintHelp cPaintHelp)
        {
            // Remembered so the user's selected floor can be restored after all floors have been
            // drawn.
            n_wvis_core.i_floor myFloor = WLANParent.floor;
            Image bmp;
            foreach (n_wvis_core.c_floor tmpFloor in WLANParent.building)
            {
                this.filePath = "";
                // All exported images have the same pixel size, whatever the size of the floor
                // viewer.
                bmp = new Bitmap(532, 350);
                // The floor becomes the parent's current floor first. The ground plan load and the
                // size values read next then use this floor's viewer.
                WLANParent.floor = tmpFloor;
                // Ground plans are looked up relative to the folder holding the building file,
                // passed on with a trailing backslash.
                filePath = Path.GetDirectoryName(WLANParent.buildingFilePath);
                WLANParent.floor.FloorViewer.load_groundplan(filePath + "\\");
                // The painter gets the viewer's height and width after the ground plan has been
                // loaded, while it draws into the bitmap's 532x350 area.
                cPaintHelp.Oh = WLANParent.floor.FloorViewer.Height;
                cPaintHelp.Ow = WLANParent.floor.FloorViewer.Width;
                using (Graphics g = Graphics.FromImage(bmp))
                    cPaintHelp.DoPaint(g, bmp.Width, bmp.Height);
                // A floor name that is not valid in a file name makes Save throw, and the method
                // does not catch it.
                bmp.Save(Path.Combine(path, tmpFloor.Name + ".jpg"), ImageFormat.Jpeg);
                bmp.Dispose();
            }
            // Restores the floor saved at the start. If that floor was null, the cast still yields
            // null.
            WLANParent.floor = (n_wvis_core.c_floor)myFloor;
        }

        /// <summary>
        /// Recursively copies every file and subfolder of dir into path, creating the folders as
        /// needed and overwriting files of the same name. For example, dir\css\site.css ends up as
        /// path\css\site.css.
        /// </summary>
        public void copyFiles(DirectoryInfo dir, string path)
        {
            try
            {
                DirectoryInfo myDir = new DirectoryInfo(path);
                // DirectoryInfo.Create does nothing if the folder already exists, so repeated
                // exports into the same folder are possible.
                myDir.Create();
                FileInfo[] fileInf = dir.GetFiles();
                // copy files
                foreach (FileInfo file in fileInf)
                {
                    // The true argument overwrites an existing file of the same name instead of
                    // throwing.
                    file.CopyTo(path + "\\" + file.Name, true);
                }

                DirectoryInfo[] dirSub = dir.GetDirectories();
                // I copy the sub dirs
                string pathSub;
                foreach (DirectoryInfo directory in dirSub)
                {
                    pathSub = path + "\\" + directory.Name;
                    // Each level has its own try/catch. An error inside one subfolder shows a
                    // message and its sibling folders are still copied.
                    copyFiles(directory, pathSub);
                }
            }
            catch (Exception ex)
            {
                // An error at this level stops the rest of this level's files and subfolders. The
                // caller's level carries on, since the exception is not rethrown.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
