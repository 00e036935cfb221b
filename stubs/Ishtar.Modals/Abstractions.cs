// Stand-in for the modal framework's interfaces: a dialog's context, and the service that shows and closes dialogs.
using Microsoft.AspNetCore.Components;

namespace Ishtar.Modals.Abstractions.Interfaces;

public interface IModalContext
{
	/// <summary>The CSS class of the dialog's frame.</summary>
	string ModalClass { get; }
}

public interface IModalService
{
	/// <summary>Shows a modal of type TModal with that context and gives it back once it is rendered.</summary>
	Task<TModal> Show<TModal>(IModalContext context) where TModal : IComponent;

	void Close(IComponent modal);
}
