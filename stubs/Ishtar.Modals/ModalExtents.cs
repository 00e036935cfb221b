// Stand-in for the modal framework's helper that shows a result modal and waits for its result.
using Ishtar.Modals.Abstractions.Interfaces;
using Ishtar.Modals.Base;

namespace Ishtar.Modals.Extents;

public static class ModalExtents
{
	public static async Task<TResult?> ShowModalAndAwaitResult<TModal, TResult, TContext>(this IModalService service, TContext context)
		where TModal : AbstractResultBaseModal<TResult, TContext> where TContext : IModalContext
	{
		var modal = await service.Show<TModal>(context);
		return await modal.AwaitResult();
	}
}
