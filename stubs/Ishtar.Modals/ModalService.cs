// Stand-in for the modal framework's service: keeps the shown modals, which ModalHost renders.
using Ishtar.Modals.Abstractions.Interfaces;
using Microsoft.AspNetCore.Components;

namespace Ishtar.Modals;

public class ModalService : IModalService
{
	private readonly List<ShownModal> _shown = new();

	public IReadOnlyList<ShownModal> Shown => _shown;

	public event Action? Changed;

	public async Task<TModal> Show<TModal>(IModalContext context) where TModal : IComponent
	{
		var modal = new ShownModal(typeof(TModal), context);
		_shown.Add(modal);
		Changed?.Invoke();
		return (TModal)await modal.Rendered.Task;
	}

	public void Close(IComponent modal)
	{
		_shown.RemoveAll(shown => shown.Rendered.Task.IsCompletedSuccessfully && shown.Rendered.Task.Result == modal);
		Changed?.Invoke();
	}
}

public class ShownModal(Type type, IModalContext context)
{
	public Type Type { get; } = type;
	public IModalContext Context { get; } = context;
	public TaskCompletionSource<IComponent> Rendered { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
}
