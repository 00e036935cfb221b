// Stand-in for the modal framework's base of a dialog that gives back a result.
using Ishtar.Modals.Abstractions.Interfaces;
using Microsoft.AspNetCore.Components;

namespace Ishtar.Modals.Base;

public abstract class AbstractResultBaseModal<TResult, TContext> : ComponentBase where TContext : IModalContext
{
	[Inject]
	private IModalService ModalService { get; set; } = default!;

	[Parameter]
	public TContext Context { get; set; } = default!;

	[Parameter]
	public bool IsShown { get; set; }

	[Parameter]
	public virtual string Class { get; set; } = "";

	/// <summary>Closes the dialog through the modal service.</summary>
	public async Task Hide()
	{
		IsShown = false;
		ModalService.Close(this);
		await Update();
	}

	public Task Update() => InvokeAsync(StateHasChanged);

	public abstract Task<TResult?> AwaitResult(CancellationToken? cancellationToken = null);

	public abstract Task ResetResult();
}
