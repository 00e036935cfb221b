// Stand-in for the form component's settings: nothing calls a member of either type, so both stay empty.
namespace Hag.Base.Abstractions
{
	public interface IHagComponentConfig
	{
	}
}

namespace Hag.Base.Blazor
{
	public class HagFormConfig : Abstractions.IHagComponentConfig
	{
	}
}
