// Stand-in for Prism.IActiveAware: an object that knows whether it is the active one (e.g. the selected tab).
using System;

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
