/*
 * Reads the audio check outcome that DmDetectResult stored under a media element's
 * DbReflection/AudioCheck node. The constructor resolves that node once. GetResult maps it to a
 * TestResult for AnalizerFields, and GetResultText builds the page text for ElemAnalizerResultTab;
 * both treat a changed ModifyFT as a result that no longer applies.
 */
using Solrovan;
using D3API.Common.ValueContainer;

namespace SchedulerMediaAnalyser.Plugin
{
    internal class Helper
    {
        IMediaElem _mediaElem = null;
        private IValueContainer _rootNode;

        internal Helper(IMediaElem el)
        {
            _mediaElem = el;

            IValueContainer currentNode = (IValueContainer)_mediaElem;
            IValueContainer tempNode = currentNode.FindNode(ConstantsLib._dbReflectionProperty);
            if (tempNode != null)
            {
                tempNode = tempNode.FindNode(ConstantsLib._audioCheckProperty);
            }
            // Stays null when either node is missing, and both methods then report nothing found.
            _rootNode = tempNode;
        }

        public TestResult GetResult()
        {
            if (_rootNode == null)
            {
                return TestResult.Unknown;
            }

            // проверим модификацию файла - прошли ли контрольную модификацию файла
            var modifyFT = _rootNode.Load<long>(ConstantsLib._modifyFTProperty, 0L);
            // A stored time of 0 is taken as no time recorded and skips the staleness check;
            // otherwise, for example, a stored 100 against a current 120 gives Unknown.
            if (modifyFT != 0 && modifyFT != _mediaElem.ModifyFT)
            {
                // скажем что файл не проверялся
                return TestResult.Unknown;
            }

            // -1 marks a missing value; 0 means failed and any other number passes, matching the 1
            // or 0 written by DmDetectResult.
            var result = _rootNode.Load<int>(ConstantsLib._resultProperty, -1);
            if (result == -1)
            {
                return TestResult.Unknown;
            }

            if (result == 0)
            {
                return TestResult.Failed;
            }

            return TestResult.Ok;
        }

        public string GetResultText()
        {
            if (_rootNode == null)
            {
                return string.Empty;
            }

            // Unlike GetResult, a zero or missing time here returns empty text even if a result
            // exists.
            var modifyFT = _rootNode.Load<long>(ConstantsLib._modifyFTProperty, 0L);

            string result = string.Empty;
            //если файл был модифицирован после проверки,
            if (modifyFT != 0 && modifyFT != _mediaElem.ModifyFT)
            {
                // надпись Аудио файл был модифицирован
                result = Properties.Resources.AudioHasModified;
            }
            else if (modifyFT != 0)
            {
                //а в этом блоке есть успешная проверка,
                var resultValue = _rootNode.Load<bool>(ConstantsLib._resultProperty, false);
                // надпись Проверка ПК завершена с ошибками/без ошибок,
                if (resultValue)
                {
                    // The heading is followed by a blank line and then the stored log, if there is
                    // one.
                    result = string.Format("{0}\r\n\r\n", Properties.Resources.AudioControlIsCompleted);
                }
                else // была не успешная проверка
                {
                    result = string.Format("{0}\r\n\r\n", Properties.Resources.AudioControlWithError);
                }

                //с детализацией из лога проверки. 
                var log = _rootNode.GetValue(ConstantsLib._logProperty);
                if (log != null)
                {
                    result += log.ToString();
                }
            }

            return result;
        }
    }
}
