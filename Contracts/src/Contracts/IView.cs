/*
 * Declares a view that exposes its view model, a window destroy check and a disposable lifetime
 * context, plus the constant metadata key "Name".
 */
using System;

namespace Contracts
{
    public interface IView
    {
        object ViewModel { get; }
        bool CanDestroyWindow();
        IDisposable LifeTimeContext { get; set; }
    }

    public interface IViewMetadata
    {
        string Name { get; }
    }

    public static class ViewMetadataNames
    {
        public const string Name = "Name";
    }
}
