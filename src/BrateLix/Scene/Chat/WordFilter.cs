/*
 * Masks banned words in the text set through SourceText. The word table is loaded once, when the
 * singleton is first built, and Filter applies each word's replacement in table order.
 */
using System.Collections.Generic;
using BrateLix.Resources;

namespace BrateLix.Scene.Chat
{
    /// <summary>
    /// 屏蔽字过滤，屏蔽字表 Config/BannedWord
    /// </summary>
    public class WordFilter
    {
        private class BannedWordVO
        {
            public string word;
        }

        private static WordFilter _instance;

        public static WordFilter Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new WordFilter();
                }
                return _instance;
            }
        }

        public string SourceText;

        /// <summary>
        /// A field initializer runs as part of the constructor, so the table loads on the first
        /// Instance read.
        /// </summary>
        private List<BannedWordVO> words = ResourcesManager.Instance.LoadTable<BannedWordVO>("BannedWord");

        /// <summary>
        /// 把 SourceText 中的每个屏蔽字替换为等长的 replaceChar
        /// </summary>
        public string Filter(char replaceChar)
        {
            string text = SourceText;
            foreach (BannedWordVO vo in words)
            {
                // string.Replace is ordinal and case-sensitive, and the mask keeps the length: a
                // three-letter word masked with '*' becomes "***". An earlier replacement can keep
                // a later, overlapping word from matching.
                text = text.Replace(vo.word, new string(replaceChar, vo.word.Length));
            }
            return text;
        }
    }
}
