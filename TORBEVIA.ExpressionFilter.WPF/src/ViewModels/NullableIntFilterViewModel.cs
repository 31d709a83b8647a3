
/*
 * Adds only a NullableIntFilter-typed accessor; value editing and the Not option come unchanged
 * from IntFilterViewModel.
 */
namespace TORBEVIA.ExpressionFilter.WPF.ViewModels
{
    public class NullableIntFilterViewModel<T> : IntFilterViewModel<T>
    {
        public NullableIntFilterViewModel(NullableIntFilter<T> model)
            : base(model)
        {


        }

        public NullableIntFilter<T> NullableIntFilter { get { return (NullableIntFilter<T>)this.ModelT; } }
    }
}
