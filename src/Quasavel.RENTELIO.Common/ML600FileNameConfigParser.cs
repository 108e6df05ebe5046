using System;
using System.Collections.Generic;
using System.IO;

namespace Quasavel.RENTELIO.Common
{
	/// <summary>
	/// A config code is '_' plus eight characters placed just before the extension. For example,
	/// dual, DUAL_DILUTER, v1000, CONTINUOUS_DISPENSER and v500 give "_1A796000".
	/// </summary>
	public static class ML600FileNameConfigParser
	{
        /// <summary>
        /// Determines if the given file name includes a ML600 config code.
        /// </summary>
        /// <param name="pFileName">File name without extension.</param>
        /// <returns>True if the name contains a config code.</returns>
        public static bool IsValidFileName(string pFileName)
        {
            bool lRetVal = false;
            try
            {
                // True only when the last underscore is past the first character and is followed
                // by at least eight characters. Those characters are not checked as hex.
                lRetVal = pFileName  != GetNameWithoutConfigCode(pFileName);
            }
            catch (FormatException)
            {
                lRetVal = false;
            }
            return lRetVal;
        }

        public static List<FileInfo> GetListOfFilesWithMatchingName(string pFullFileNameAndPath)
        {
            FileInfo lRefFileInfo = new FileInfo(pFullFileNameAndPath);
            DirectoryInfo lDirectory = lRefFileInfo.Directory;
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(lRefFileInfo.Name);
 
            // Remove the "Config" part of the file name and add underscore
            fileNameWithoutExtension = Path.DirectorySeparatorChar + GetNameWithoutConfigCode(fileNameWithoutExtension) + "_";
            List<FileInfo> lAllFiles = new List<FileInfo>(lDirectory.GetFiles());

            List<FileInfo> lFilteredList = lAllFiles.FindAll(delegate(FileInfo file)
            {
                return file.FullName.ToUpper().Contains(fileNameWithoutExtension.ToUpper());
            });

            return lFilteredList;
        }

        // Determines if the file exists checking for any matching config file.
		public static bool FileExists(string pFullFileNameAndPath)
		{
			// Any failure other than a missing directory also leaves the result false.
			bool lRetVal = false;
			
			try
			{				
				if (File.Exists(pFullFileNameAndPath))
				{
					lRetVal = true;
				}
				else
				{
                    // Check for the file name ignoring the configuration code.
                    FileInfo lRefFileInfo = new FileInfo(pFullFileNameAndPath);
                    string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(lRefFileInfo.Name);

                    // Remove the "Config" part of the file name and add underscore
                    fileNameWithoutExtension = "\\" + GetNameWithoutConfigCode(fileNameWithoutExtension) + "_";
                    List<FileInfo> lFilteredList = GetListOfFilesWithMatchingName(pFullFileNameAndPath);

                    // Now make sure that the megastar name also matches (might contain the extension)
                    if (lFilteredList.Count > 0)
                    {
                        // The filter also accepts names like "Run_Old_1A796000" when looking for
                        // "Run". Comparing the stripped names keeps only exact base-name matches.
                        // Extensions are not compared.
                        for (int i = 0; i < lFilteredList.Count; i++)
                        {
                            string lFullFileNameWithoutExtension = Path.GetFileNameWithoutExtension(lFilteredList[i].Name);
                            lFullFileNameWithoutExtension = "\\" + GetNameWithoutConfigCode(lFullFileNameWithoutExtension) + "_";

                            if (fileNameWithoutExtension.ToUpper() == lFullFileNameWithoutExtension.ToUpper())
                            {
                                lRetVal = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        lRetVal = false;
                    }			
				}

			}
			catch (DirectoryNotFoundException) 
			{
				lRetVal = false;
			}
			catch (Exception) 
			{
			}

			return lRetVal;
		}

        public static string GetNameWithoutConfigCode(string pFileName)
        {
            string retVal = string.Empty;
            // An underscore at index 0 is not treated as a code. Removing nine characters takes
            // the underscore and the eight code characters. If fewer than eight follow it, Remove
            // throws and the name is returned unchanged.
            int lIndexOfConfig = pFileName.LastIndexOf('_');

            try
            {
                if (lIndexOfConfig > 0)
                {
                    retVal = pFileName.Remove(lIndexOfConfig, 9);
                }
                else
                {
                    retVal = pFileName;
                }
            }
            catch
            {
                retVal = pFileName;
            }
            return retVal;
        }

		public static ML600Config ParseNameString(string pFileName)
		{
			// Names of nine characters or fewer get the all-Default config. Without an underscore,
			// LastIndexOf gives -1 and the first eight characters are read as the code.
			if (pFileName.Length > 9)
            {
                // Remove extension, parse the last 8 chars ("_uabcdeff")
                string lCode = pFileName.Substring(pFileName.LastIndexOf('_') + 1, 8);

                // Index 0 here is index 1 in codeIndex, because the underscore is already skipped.
                // Each character is read as one hex digit and cast without checking that the enum
                // has that member. A non-hex character throws FormatException.
                bool lIsDual = lCode[0] == '1';

                ML600ValveTypes lLeftValveType = (ML600ValveTypes)Convert.ToInt32("0x" + lCode[1], 16);
                ML600SyringeVolume lLeftSyringeVolume = (ML600SyringeVolume)Convert.ToInt32("0x" + lCode[2], 16);

                ML600ValveTypes lRightValveType = (ML600ValveTypes)Convert.ToInt32("0x" + lCode[3], 16);
                ML600SyringeVolume lRightSyringeVolume = (ML600SyringeVolume)Convert.ToInt32("0x" + lCode[4], 16);

                return  new ML600Config(lIsDual, lLeftValveType, lLeftSyringeVolume, lRightValveType, lRightSyringeVolume);
            }

            // Default Config
            return new ML600Config(false, ML600ValveTypes.Default, ML600SyringeVolume.Default, ML600ValveTypes.Default, ML600SyringeVolume.Default);
		}

        public static void InjectCodeIntoFileName(ML600Config pConfig, ref string pFileName)
        {
            string lCodeString = GenerateCodeFromConfig(pConfig);

            // The name must contain a '.'. With none, LastIndexOf gives -1 and Insert throws.
            int lExtensionIndex = pFileName.LastIndexOf('.');

            // Insert config code into the existing file name 
            pFileName = pFileName.Insert(lExtensionIndex, lCodeString);
        }

        public static string GenerateCodeFromConfig(ML600Config pConfig)
        {
            string lCodeString = "_" + (new String('0', 8));
            char[] lCodeStringArray = lCodeString.ToCharArray();

            // dualInstrumentFlag
            lCodeStringArray[1] = pConfig.IsDualInstrument ? '1' : '0';

            // Left and Right configs
            for (int i = (int)codeIndex.LeftValveConfig; i <= (int)codeIndex.RightVolume; i++)
            {
                // When dealing with large MegaStar syringes, some of the volumes are +100 such as 1000 -> 1100
                // So to get the hexstring for these large values, make sure its a comparable value, 
                // i.e., values that when converted to hex only contain 1 char.
                int lValue = 0;

                // Significant only idexes.
                codeIndex lIndex = (codeIndex)i;

                switch (lIndex)
                {
                    case codeIndex.LeftValveConfig:
                        lValue = (int)pConfig.ValveLeftOrSingle;
                        break;
                    case codeIndex.LeftVolume:
                        lValue = (int)pConfig.VolumeLeftOrSingle;
                        break;
                    case codeIndex.RightValveConfig:
                        lValue = (int)pConfig.ValveRight;
                        break;
                    case codeIndex.RightVolume:
                        lValue = (int)pConfig.VolumeRight;
                        break;
                    default:
                        break;
                }

                // Only the first hex digit is kept, so each value must be below 16. Positions 6 to
                // 8 always stay '0'.
                lCodeStringArray[i] = string.Format("{0:X}", lValue)[0];
            }

            lCodeString = new string(lCodeStringArray);

            return lCodeString;
        }

        /// <summary>
        /// Positions in the code string, counting its leading underscore.
        /// </summary>
        enum codeIndex : int
        {
            underscore = 0,
            IsDual,
            LeftValveConfig,
            LeftVolume,
            RightValveConfig,
            RightVolume,
        }
	}
}
