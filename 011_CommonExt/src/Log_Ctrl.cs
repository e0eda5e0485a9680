using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace CommonExt
{
    /// <summary>
    /// Writes text to the console when shown and to a file named ITS_Log_yyyy_MM_dd_HH_mm_ss.txt
    /// (or ITS_Log_yyyy_MM_dd_HH_mm_ss_n.txt when that name is taken) when enabled.
    /// </summary>
    public class Log_Ctrl
    {
        private FileStream m_fs_log;
        public void Set_m_show(System.Boolean show)
        {
            m_show = show;
        }
        private bool IsValidFolderPath(string val)
        {
            Regex regex = new Regex(@"^([a-zA-Z]:\\)([-\u4e00-\u9fa5\w\s.()~!@#$%^&()\[\]{}+=]+\\?)*$");
            Match m = regex.Match(val);
            return m.Success;
        }
       
        private System.Boolean m_show = false;
        private bool m_bEnable_log = false;
        /// <summary>
        /// Taken from the process current directory when the object is built.
        /// </summary>
        private string m_str_log_path = Directory.GetCurrentDirectory();
        /// <param name="log">open or close the log</param>
        /// <param name="log_path">if empty, the path will be current directory</param>
        public Log_Ctrl(bool log, string log_path, bool show)
        {
            m_bEnable_log = log;
            string dt = System.DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
            // Only "" selects the current directory. null falls to the relative branch, which
            // joins log_path to ITS_Directory.Tool_CurrentDirectory without adding a separator.
            if (log_path == "")
            {
                m_str_log_path = m_str_log_path + string.Format("\\ITS_Log_{0}.txt", dt);
            }
            else
            {
                if (!Path.IsPathRooted(log_path))
                    m_str_log_path = string.Format("{0}{1}\\ITS_Log_{2}.txt", ITS_Directory.Tool_CurrentDirectory, log_path, dt);
                else
                    m_str_log_path = string.Format("{0}\\ITS_Log_{1}.txt", log_path, dt);
            }
            if (m_bEnable_log)
            {
                if (!Directory.Exists(Path.GetDirectoryName(m_str_log_path)))
                    Directory.CreateDirectory(Path.GetDirectoryName(m_str_log_path));
                // File names have one-second resolution, so a name already taken (e.g. by another
                // logger of the same folder in the same second) gets a _1, _2, ... suffix.
                string str_log_name = m_str_log_path;
                for (int i = 1; File.Exists(m_str_log_path); i++)
                    m_str_log_path = Path.ChangeExtension(str_log_name, null) + string.Format("_{0}.txt", i);
                m_fs_log = File.Create(m_str_log_path);
            }
            
            m_show = show;
        }
        public void Write(string str)
        {
            try
            {
                if (m_show)
                {
                    // Set on every write, and it changes the console encoding for the whole
                    // process.
                    Console.OutputEncoding = System.Text.Encoding.UTF8;
                    Console.Write(str);
                }
                AddText(str);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Log write failed, err: {0}", ex.ToString());
            }            
        }
        private void AddText(string value)
        {
            if (m_bEnable_log)
            {
                // GetBytes never emits the byte-order mark, so the file has none even though the
                // encoder is built with it enabled.
                byte[] encodedText = new UTF8Encoding(true).GetBytes(value);
                // FileStream buffers writes, so text reaches disk on flush or CloseFile. After
                // CloseFile this throws ObjectDisposedException, which Write catches and prints.
                m_fs_log.Write(encodedText, 0, encodedText.Length);
            }
        }
        public void CloseFile()
        {
            if (m_bEnable_log)
                m_fs_log.Close();
        }
    }
}
