namespace Contracts.Settings
{
	/// <summary>
	/// Builds a layout from a template layout and a context object.
	/// </summary>
	public interface IPropertyBuilder
	{
		/// <summary>
		/// Метод, отвечающий за формирование <see cref="IPropertyLayout"/> из src на основании объекта context
		/// </summary>
		IPropertyLayout Build(object context, IPropertyLayout src);
	}
}
