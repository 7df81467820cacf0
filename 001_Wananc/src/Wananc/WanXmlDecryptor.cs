/*
 * Turns the encrypted provider file into an XmlTextReader. GetXmlTextReaderDecryptor copies the
 * file from the executable's directory into the user's local application data folder, or into a
 * public documents folder when that path is unknown. It opens the copy and wraps it in a Rijndael
 * decrypting CryptoStream, which the returned reader reads. The file, crypto and reader objects
 * are held in fields, so each instance serves one reader at a time, and the caller must call
 * CloseXmlTextReader when done.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using DetectWanIntUtils;

namespace Wananc
{
    public class WanXmlDecryptor
    {
        public WanXmlDecryptor()
        {
            Wantracelog.LogEntry("WanXmlDecryptor Constructor Entered");
            UE = new UnicodeEncoding();
            // UnicodeEncoding gives two bytes per character, so eight characters become 16 bytes,
            // the size of a 128-bit Rijndael key and of the IV for its default 128-bit block.
            encodeKey = UE.GetBytes("KEYPLHDR");   //key  must contain eight characters
            encodeIV = UE.GetBytes("IVPLHDR0");    //initialization vector must contain eight characters
            Wantracelog.LogEntry("WanXmlDecryptor Constructor Exited");
        }

        public static string GetUserAppDataPath()
        {
            string strProgramDataPath = "";
   
            Microsoft.Win32.RegistryKey userKeyShell = null;
            Microsoft.Win32.RegistryKey regKeyShellFolders = null;

            try
            {
                userKeyShell = Microsoft.Win32.Registry.CurrentUser;
                regKeyShellFolders = userKeyShell.OpenSubKey(REG_KEY_USER_SHELL_FOLDERS);

                if (regKeyShellFolders != null)
                {
                    // Reads the per-user "Local AppData" value; the result stays "" when the key
                    // is missing or reading fails, which sends the caller to its fallback folders.
                    strProgramDataPath = (string)(regKeyShellFolders.GetValue("Local AppData", ""));
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("Exception -" + e.Message);

            }
            finally
            {
                if (regKeyShellFolders != null)
                {
                    regKeyShellFolders.Close();
                }
            }

            return strProgramDataPath;
        }

        public XmlTextReader GetXmlTextReaderDecryptor(string sourceFile)
        {
            Wantracelog.LogEntry("WanXmlDecryptor GetXmlTextReaderDecryptor Entered, source file = " + sourceFile);

            try
            {
                string strProgramDataPath = GetUserAppDataPath();
                string tempFile = "";

                if (strProgramDataPath.Length < 1)
                {
                    OperatingSystem os = Environment.OSVersion;
                    // A major version below 6 selects the older shared-documents layout.
                    if (os.Version.Major < 6)
                    {
                        tempFile = "C:\\Documents and Settings\\All Users\\Documents\\" + sourceFile;
                    }
                    else
                    {
                        tempFile = "c:\\Users\\Public\\Documents\\" + sourceFile;
                    }
                }
                else
                {
                    tempFile = strProgramDataPath + "\\" + sourceFile;
                }

                string strExeDir = DetectWanCommon.GetExecutableDir();

                // sourceFile is relative, so the process-wide current directory is moved to the
                // executable's folder first.
                Directory.SetCurrentDirectory(strExeDir);
                // Overwriting replaces any copy left by an earlier run.
                File.Copy(sourceFile, tempFile, true);

                fStream = File.Open(tempFile, FileMode.Open);

                RMCrypto = new RijndaelManaged();

                cs = new CryptoStream(fStream, RMCrypto.CreateDecryptor(encodeKey, encodeIV),
                    CryptoStreamMode.Read);

                xmlRead = new XmlTextReader(cs);
            }
            catch (Exception e)
            {
                // On any failure null is returned; the logged current directory shows where the
                // relative file was looked for.
                Wantracelog.LogEntry("GetXmlTextReaderDecryptor GetXmlTextReaderDecryptor ***Excpetion: " + e.Message + " current dir: " + Directory.GetCurrentDirectory());
                xmlRead = null;
            }
            Wantracelog.LogEntry("GetXmlTextReaderDecryptor GetXmlTextReaderDecryptor Exited");
            return xmlRead;
        }

        public void CloseXmlTextReader()
        {
            Wantracelog.LogEntry("WanXmlDecryptor CloseXmlTextReader Entered");
            // Closes in reverse order of creation (reader, crypto stream, then file), so it
            // expects the last GetXmlTextReaderDecryptor call to have succeeded.
            xmlRead.Close();
            cs.Close();
            fStream.Close();
            Wantracelog.LogEntry("WanXmlDecryptor CloseXmlTextReader Exited");
        }
        private UnicodeEncoding UE;
        private byte[] encodeKey;
        private byte[] encodeIV;
        private FileStream fStream;
        private CryptoStream cs;
        private XmlTextReader xmlRead;
        private RijndaelManaged RMCrypto;
        private const string REG_KEY_USER_SHELL_FOLDERS = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders";

    };
}
