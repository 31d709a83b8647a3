/*
 * Wraps a compiled CalcMethod so it can be invoked with a variable argument list.
 */
using System;

namespace ScriptEngineCore
{
    public class RunObject
    {
        protected CalcMethod _Calc;

        public RunObject(CalcMethod Calc)
    {
        _Calc = Calc;
    }

    public virtual void Run(params object[] args)
    {
        // A null method is caught only when Run is called, not in the constructor.
        if (_Calc == null) {
            throw new System.NullReferenceException("Calc is null");
        }
        DynamicCompiler.Run(_Calc, args);
    }
    }
}
