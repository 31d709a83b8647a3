/*
 * Trace appends each block's dump to one shared builder and returns the combined text. Single
 * compiles the predicate on every call and returns the first matching block without looking for
 * others. When no block matches, it reports the expression text through Debug.Assert and returns
 * null.
 */
namespace TORBEVIA.Schedule.Types
{   
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text;
    using TORBEVIA.Diagnostics;
    using TORBEVIA.Media;

    public static class IMediaScheduleIntervalExtension
    {        
        public static String Trace(this IMediaScheduleInterval _this)
        {                        
            var builder = new StringBuilder();
            foreach (IMediaBlock blk in _this.Blocks)
                blk.Trace(builder);
                
            return builder.ToString(); 
        }

        public static IMediaBlock Single(this IMediaScheduleInterval _this, Expression< Func<IMediaBlock, bool>> lambda)
        {
            var blk = _this.Blocks.FirstOrDefault(lambda.Compile());
            if (blk == null)
            {
                Debug.Assert(false, "No such block:{0}", lambda.Body.ToString());
                return null;
            }
            return blk;
        }
    }
}
