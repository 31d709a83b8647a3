using System;
using System.Text;
using System.IO;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Вспомогательный класс, предназначенный для удаления недопустимых символов из переменных пути и имени файла.
    /// </summary>
    public static class PathSanitizer
    {
        #region Private fields

        /// <summary>
        /// Массив недопустимых символов имени файла.
        /// </summary>
        private static readonly char[] invalidFilenameChars;

        /// <summary>
        /// Массив недопустимых символов пути.
        /// </summary>
        private static readonly char[] invalidPathChars;

        #endregion

        #region Public constructors
        
        /// <summary>
        /// Конструктор.
        /// </summary>
        static PathSanitizer()
        {
            // Get invalid file name and path characters
            invalidFilenameChars = Path.GetInvalidFileNameChars();
            // Both sets come from the running platform, so the characters rejected depend on the
            // operating system.
            invalidPathChars = Path.GetInvalidPathChars();

            // Sort arrays, so that we can do a binary search.
            Array.Sort(invalidFilenameChars);
            // BinarySearch below needs sorted arrays; without this sort valid lookups could miss
            // invalid characters.
            Array.Sort(invalidPathChars);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Удаление недопустимых символов из переменной, представляющей имя файла.
        /// </summary>
        /// <param name="input">Входная строка.</param>
        /// <param name="errorChar">Символ, на который заменяется не допустимый.</param>
        /// <returns>Строка без недопустимых символов.</returns> 
        public static string SanitizeFilename(string input, char errorChar)
        {
            return Sanitize(input, invalidFilenameChars, errorChar);
        }

        /// <summary>
        /// Удаление недопустимых символов из переменной, представляющей путь.
        /// </summary>
        /// <param name="input">Входная строка.</param>
        /// <param name="errorChar">Символ, на который заменяется не допустимый.</param>
        /// <returns>Строка без недопустимых символов.</returns> 
        public static string SanitizePath(string input, char errorChar)
        {
            return Sanitize(input, invalidPathChars, errorChar);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Удаление недопустимых символов из входной строки.
        /// </summary>
        /// <param name="input">Входная строка.</param>
        /// <param name="invalidChars">Массив недопустимых символов.</param>
        /// <param name="errorChar">Символ, на который заменяется не допустимый.</param>
        /// <returns></returns>
        private static string Sanitize(string input, char[] invalidChars, char errorChar)
        {
            // Null passes through as null; an empty string gives an empty string.
            if (input == null) return null;

            var result = new StringBuilder();

            // Step through each char and check if it's allowed.
            // Append the char to the result string if its allowed, otherwise manage it.
            foreach (char inputChar in input)
            {
                // Check if the char is not allowed: char[] is sorted,
                // so we can do a binary search extremely fast.
                if (Array.BinarySearch(invalidChars, inputChar) >= 0)
                    result.Append(errorChar);

                // Char is allowed, we can put it into the result
                else
                    result.Append(inputChar);
            }
            // Output length always equals input length, because each invalid character is replaced
            // by errorChar rather than removed.
            return result.ToString();
        }
        #endregion
    }
} 
