namespace Solrovan.Parser
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    [Serializable]
    public class PolishNotationCondition
    {
        /// <summary>
        /// Token list in postfix order, built from Expression. A null value means the expression is
        /// unset or failed to parse, and ExpResult then returns Error.
        /// </summary>
        protected List<String> workexp = null;              // Массив рабочего логического выражения в польской нотации.

        /// внутренние переменные / Private variables
        private String expression = null;                   // Переменная для хранения логического выражения.
        
        /// <summary>
        /// Метод для установки типа элемента структуры выразительной под структуру в обратной польской нотации.
        /// </summary>
        /// <param name="HEAD"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private ExpNode ExpResultPUSH(ExpNode HEAD, Char value)
        {
            ExpNode tmp = new ExpNode();
            tmp.Value = value;
            tmp.Next = HEAD;        // Переход к следующему в цепочке структуры

            return tmp;
        }

        /// <summary>
        /// Метод для удаления одного блока структуры выразительной под структуру в обратной польской нотации.
        /// </summary>
        /// <param name="HEAD"></param>
        /// <returns></returns>
        private Char ExpResultDEL(ref ExpNode HEAD)
        {
            ExpNode VREMENKA;
            ExpNode tmp = HEAD;


            if (tmp == null) return (Char)0;

            VREMENKA = tmp;
            Char Value = VREMENKA.Value;
            HEAD = VREMENKA.Next;       // Переход к следующему в цепочке структуры

            return Value;
        }

        /// <summary>
        /// Метод определяет приоритет для операторов логического выражения.
        /// </summary>
        /// <param name="a"></param>
        /// <returns>Скобка (() - 1,
        /// И (&) - 2,
        /// ИЛИ (|) - 3,
        /// остальные символы - 0.</returns>
        private int ExpResultPRIOR(Char a)
        {
            switch (a)
            {
                case '&': return 2;
                case '|': return 3;
                case '(': return 1;
            }

            return 0;
        }
        public PolishNotationCondition(String expression)
        {
            Expression = expression;
        }

        public PolishNotationCondition()
        {
            Expression = null;
        }


        /// <summary>
        /// Метод для преобразования логического выражения в польскую нотацию.
        /// </summary>
        /// <param name="value">Входной параметр логического выражения</param>
        /// <returns>Возвращает массив из логического выражения в обратной польской нотации.</returns>
        protected virtual List<String> GetWorkexp(String value, List<String> polish_expression_array)
        {
            ExpNode tmpRezultExp = null;                        // Структура хранения и обменна польской нотации в логическое выражение / exchange structure
            if (polish_expression_array == null)
            {
                polish_expression_array = new List<String>();
            }

            /// Если логическое выражение пустое, то его функция полность обращается в положительное.
            if (expression == String.Empty)
            {
                polish_expression_array.Add("+");

                return polish_expression_array;
            }

            String w_exp = String.Empty;

            int fl_open = 0;
            int fl_close = 0;
                
            bool flushOperand = false;
            int n = 0;
            String tmp;
            int i = 0;
            while (i < expression.Length)
            {
                if (expression[i] == ')')
                {
                    fl_close++;
                    if (w_exp.Trim() != String.Empty)
                    {
                        polish_expression_array.Add(w_exp.Trim());
                        n = n + 1;
                        w_exp = String.Empty;
                    }
                    // Pops operators down to the matching '('. If the stack runs empty first, the
                    // brackets are unbalanced and the method returns null.
                    if ((tmpRezultExp != null) && (tmpRezultExp.Value != '('))
                    do
                    {
                        tmp = ExpResultDEL(ref tmpRezultExp).ToString();
                        if (tmpRezultExp == null)
                        {
                            return null;
                        }

                        polish_expression_array.Add(tmp);
                    } 
                    while (tmpRezultExp.Value != '(');

                    // Throws away the '(' itself so it never reaches the output.
                    if (tmpRezultExp != null) tmpRezultExp = tmpRezultExp.Next;
                }
                else if (expression[i] == '(')
                {
                    fl_open++;
                    tmpRezultExp = ExpResultPUSH(tmpRezultExp, '(');
                    // Marks that text typed before '(' must be flushed as its own operand when the
                    // next operand begins.
                    flushOperand = (w_exp.Trim() != String.Empty);
                }
                else if (expression[i] == '|' || expression[i] == '&')
                {
                    if (tmpRezultExp == null)
                    {
                        tmpRezultExp = ExpResultPUSH(tmpRezultExp, expression[i]);
                    }
                    else
                    {
                        int prior = ExpResultPRIOR(tmpRezultExp.Value);
                        int prior2 = ExpResultPRIOR(expression[i]);
                        if (prior < prior2)
                        {
                            tmpRezultExp = ExpResultPUSH(tmpRezultExp, expression[i]);
                        }
                        else
                        {
                            // Pops every operator of equal or higher rank, emitting any pending
                            // operand before each one, then pushes the new operator.
                            do
                            {
                                prior = ExpResultPRIOR(tmpRezultExp.Value);
                                prior2 = ExpResultPRIOR(expression[i]);
                                if (prior < prior2)
                                {
                                    break;
                                }

                                tmp = ExpResultDEL(ref tmpRezultExp).ToString();
                                if (w_exp.Trim() != String.Empty)
                                {
                                    polish_expression_array.Add(w_exp.Trim());
                                    n = n + 1;
                                    w_exp = String.Empty;
                                }
                                if (tmp.Trim() != String.Empty)
                                {
                                    polish_expression_array.Add(tmp);
                                }

                                n = n + 1;
                            } while (tmpRezultExp != null);

                            tmpRezultExp = ExpResultPUSH(tmpRezultExp, expression[i]);
                        }
                    }

                    flushOperand = (w_exp.Trim() != String.Empty);
                }
                else
                {
                    /// Проверка на пробелы в рабочей строке.
                    if (flushOperand)
                    {   
                        if (w_exp.Trim() != String.Empty)
                            polish_expression_array.Add(w_exp.Trim());
                        
                        n = n + 1;
                        w_exp = String.Empty;
                        flushOperand = false;
                    }
                    w_exp = String.Concat(w_exp, expression[i].ToString());
                }

                i = i + 1;
            }

            if (w_exp.Trim() != String.Empty)
            {
                polish_expression_array.Add(w_exp.Trim());
            }

            // Every operator left on the stack is emitted, top first. With "a&b|c", '|' sits on
            // '&', so this adds '|' and then '&'.
            while (tmpRezultExp != null)
            {
                polish_expression_array.Add(ExpResultDEL(ref tmpRezultExp).ToString());
            }

            /// Проверка на правильность расставленных скобок.
            if (fl_open != fl_close)
            {
                return null;
            }

            /// Проверка правильности логического выражения.
            foreach (String s in polish_expression_array)
            {
                if ((s == "(") || (s == ")")) return null;
                if (s.Trim() == String.Empty) return null;
            }

            return polish_expression_array;
        }


        /// <summary>
        /// Метод для преобразования логического выражения в польскую нотацию.
        /// </summary>
        /// <param name="value">Входной параметр логического выражения</param>
        /// <returns>Возвращает массив из логического выражения в обратной польской нотации.</returns>
        protected virtual List<string> GetWorkexp(String value)
        {
            List<string> polish_expression_array = new List<string>();

            return GetWorkexp(value, polish_expression_array);
        }


        /// <summary>
        /// Evaluates workexp by repeatedly reducing the leftmost "x y op" triple to "+" or "-".
        /// Plain operand tokens are tested as case-insensitive substrings of the record. A single
        /// operand works as a plain substring test; "+" always matches and "-" never does.
        /// </summary>
        public virtual StringFilterResult ExpResult(String record)
        {
            String[] exp = null;        // Массив рабочего логического выражения в польской нотации 

            exp = this.workexp?.ToArray();

            /// Если объект пустой возвращаем ошибку - неопределен.
            if (exp == null)
            {
                return StringFilterResult.Error;
            }

            /// Если в объекте только один элемент и это не оератор + или - 
            if ((exp.Length == 1) && (exp[0] != "+") && (exp[0] != "-"))
            {
                return (record.IndexOf(exp[0], StringComparison.InvariantCultureIgnoreCase) == -1) ? StringFilterResult.No : StringFilterResult.Yes;
            }

            int n = exp.Length;
            String[] tmp_array;
            int i;
            bool found;
            while (n > 1)
            {
                // Four tokens can never reduce cleanly. With a binary operator, the length only
                // drops 5 to 3 to 1, so an even length means a malformed expression.
                if (n == 4)
                {
                    throw new Exception("Logical expression is error!");
                }
                // Every reduction replaces three tokens with one, so the new array is two shorter.
                tmp_array = new String[(n - 2)];
                found = false;
                
                for (i = 0; i < n; i++)
                {
                    if ((exp[i] == "&") || (exp[i] == "|"))
                    {
                        // An operator at index 0 or 1 leaves L negative, and the array access
                        // throws IndexOutOfRangeException. This is expected as an error and is
                        // caught in StringFilter.
                        int L = i - 2;
                        String st1 = exp[L];
                        int L2 = i - 1;
                        String st2 = exp[L2];
                        if (exp[i] == "&")
                        {
                            bool b2 = ((st1 == "-") ? false : ((st1 == "+") || ((record.IndexOf(st1, StringComparison.InvariantCultureIgnoreCase) != -1))));
                            bool b3 = ((st2 == "-") ? false : ((st2 == "+") || ((record.IndexOf(st2, StringComparison.InvariantCultureIgnoreCase) != -1))));
                            if ((b2 == true) && (b3 == true))
                            {
                                tmp_array[L] = "+";
                            }
                            else
                            {
                                tmp_array[L] = "-";
                            }
                        }

                        if (exp[i] == "|")
                        {
                            bool b2 = ((st1 == "-") ? false : ((st1 == "+") || ((record.IndexOf(st1, StringComparison.InvariantCultureIgnoreCase) != -1))));
                            bool b3 = ((st2 == "-") ? false : ((st2 == "+") || ((record.IndexOf(st2, StringComparison.InvariantCultureIgnoreCase) != -1))));
                            if ((b2 == true) || (b3 == true))
                            {
                                tmp_array[L] = "+";
                            }
                            else
                            {
                                tmp_array[L] = "-";
                            }
                        }
                        // Copies the tokens after the operator so they follow the new result at L,
                        // which moves them back by two.
                        Array.Copy(exp, i + 1, tmp_array, L2, exp.Length - i - 1);
                        exp = tmp_array;
                        found = true;
                        break;
                    }

                    if (i < tmp_array.Length)
                    {
                        // Tokens to the left of the first operator are copied over one by one
                        // while the scan moves forward.
                        tmp_array[i] = exp[i];
                    }
                }

                if (!found)
                {
                    throw new Exception("Logical expression is error!");
                }
                n = exp.Length;
            }

            if (((exp.Length > 0) && (exp[0] == "+"))) return StringFilterResult.Yes; else return StringFilterResult.No;
        }


        /// <summary>
        /// Свойство работы с логическим выражением.
        /// </summary>
        [XmlElement] public String Expression
        {
            get
            {
                return expression;
            }
            // Every set, even to the same value, rebuilds workexp, then evaluates once against an
            // empty record. A malformed expression therefore throws here, or in the StringFilter
            // override is logged, when it is assigned.
            set
            {
                if (expression != value)
                {
                    expression = value;
                }

                /// Если логическое выражение не задано, то рабочее выражение в обратной польской нотации сбрасывается.
                if (expression == null)
                {
                    workexp = null;
                    return;
                }

                workexp = GetWorkexp(expression);           // Вызов метода преобразования формулы в польскую нотацию.
                this.ExpResult(String.Empty);               // Вызов методапроизведения произведения расчетов с тестовой строкой.
            }
            
        }
    }
}
