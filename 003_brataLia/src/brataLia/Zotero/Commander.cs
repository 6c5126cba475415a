using System;
using Microsoft.Office.Interop.Word;
using Newtonsoft.Json;

namespace brataLia.Zotero
{
    /// <summary>Zotero 文字处理集成命令，名称即 Zotero 的集成命令名。</summary>
    public enum ZoteroCommand
    {
        editCitation,
        addBibliography,
        setDocPrefs,
        removeCodes,
        refresh
    }

    /// <summary>
    /// 让 Zotero 对当前文档执行集成命令（与 Word 里 Zotero 插件按钮相同的入口）。
    /// </summary>
    public static class Commander
    {
        /// <summary>
        /// noWait = true：只发出命令不等待完成（命令会弹出 Zotero 对话框，由调用方自己等窗口）。
        /// </summary>
        public static void Run(Document doc, ZoteroCommand cmd, bool noWait = false)
        {
            if (doc == null)
            {
                throw new Exception("doc没实例化！");
            }
            // A WordApp starting with KWPS in any case selects the WPS agent. Everything else,
            // including the default Word.Application, uses WinWord.
            string agent = iNotesHelper.Properties.Settings.Default.WordApp.StartsWith("KWPS", StringComparison.OrdinalIgnoreCase) ? "WPS" : "WinWord";
            // Serializing agent and command name puts them into the script as quoted string
            // literals.
            string call = $"Zotero.Integration.execCommand({JsonConvert.SerializeObject(agent)}, {JsonConvert.SerializeObject(cmd.ToString())}, null)";
            // Without await the script returns as soon as the command is started.
            JSRunner.RunJsCode(noWait ? call + ";\nreturn true;" : "await " + call + ";\nreturn true;");
        }
    }
}
