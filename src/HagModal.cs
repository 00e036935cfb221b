using System;
using System.Threading;
using System.Threading.Tasks;
using Hag.Base.Abstractions;
using Hag.Base.Blazor;
using Ishtar.Modals.Abstractions.Interfaces;
using Ishtar.Modals.Base;
using Microsoft.AspNetCore.Components;

namespace Hag.Modals;

/// <summary>
/// Settings a caller hands the modal: the render reads Description, Data, Config, ReadOnly and the
/// two button labels, and the true handler reads CreateNew and Data to choose between building a
/// new object and updating the given one.
/// </summary>
public class HagModalContext : IModalContext
{
	public HagFormConfig Config { get; set; } = null!;
	public string ModalClass { get; set; } = "ishtar-medium-modal";
	public string Description { get; set; } = null!;
	public bool ReadOnly { get; set; }
	public bool CloseOnClickOutside { get; set; }
	public string TrueButton { get; set; } = null!;
	public string FalseButton { get; set; } = null!;
	public object Data { get; set; } = null!;
	public bool CreateNew { get; set; }
}

public class _Imports
{
	protected void Execute()
	{
	}
}

/// <summary>
/// Modal that shows a HagForm for a T inside a ModalLayout and returns the edited object through
/// AwaitResult. The footer buttons set Result, then either run the caller's handler or hide the
/// modal, and finally cancel _resultCancelation, which wakes a pending AwaitResult. ResultAvailable
/// stays true after a result until ResetResult clears it.
/// </summary>
public class HagModal<T> : AbstractResultBaseModal<T, HagModalContext> where T : class, new()
{
	// Until render captures the real layout, this unrendered one keeps the classes given to
	// HeaderClass, BodyClass and FooterClass; the capture hands them on.
	private ModalLayout _layoutPopUp = new();
	private HagForm<T> _hagform = default!;
	
	
	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		// Without a Context nothing is rendered, so the form and layout references stay unset.
		if (Context != null)
		{
			__builder.OpenComponent<ModalLayout>(0);
			__builder.AddAttribute(1, "Header", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
				__builder2.AddContent(2, Context.Description);
			}
			));
			__builder.AddAttribute(3, "Body", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
				__builder2.OpenComponent<HagForm<T>>(4);
				// Context.Data is cast to T, so Data of another type throws InvalidCastException
				// here; null passes through.
				__builder2.AddComponentParameter(5, "Default", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<T>((T)(Context.Data)));
				__builder2.AddComponentParameter(6, "Config", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IHagComponentConfig>(Context.Config));
				__builder2.AddComponentParameter(7, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Context.ReadOnly));
				__builder2.AddComponentParameter(8, "Description", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Context.Description));
				// _hagform is only set after the first render. The button handlers and
				// OnAfterRenderAsync depend on it.
				__builder2.AddComponentReferenceCapture(9, (__value) => {
					_hagform = (HagForm<T>)__value;
				}
				);
				__builder2.CloseComponent();
			}
			));
			__builder.AddAttribute(10, "Footer", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
				__builder2.OpenElement(11, "button");
				__builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(12, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
				_onclickFalse));
				__builder2.AddAttribute(13, "class", "ishtar-btn ishtar-btn-false-color");
				__builder2.AddAttribute(14, "b-veq9mqhq8t");
				__builder2.AddContent(15, Context.FalseButton);
				__builder2.CloseElement();
				__builder2.AddMarkupContent(16, "\n            ");
				__builder2.OpenElement(17, "button");
				__builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(18, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
				_onclickTrue));
				__builder2.AddAttribute(19, "class", "ishtar-btn ishtar-btn-true-color");
				__builder2.AddAttribute(20, "b-veq9mqhq8t");
				__builder2.AddContent(21, Context.TrueButton);
				__builder2.CloseElement();
			}
			));
			__builder.AddComponentReferenceCapture(22, (__value) => {
				// The placeholder layout is replaced by the rendered instance, and its classes are
				// copied over so values set before render are kept.
				var given = _layoutPopUp;
				_layoutPopUp = (ModalLayout)__value;
				(_layoutPopUp.HeaderClass, _layoutPopUp.BodyClass, _layoutPopUp.FooterClass) = (given.HeaderClass, given.BodyClass, given.FooterClass);
			}
			);
			__builder.CloseComponent();
		}
	}
	[Parameter]
	public Action OnClickTrue { get; set; }
	
	[Parameter]
	public Action OnClickFalse { get; set; }
	
	[Parameter]
	public override string Class
	{
		// The value lives on the Context, so it starts as the context's default
		// "ishtar-medium-modal" until a caller sets it.
		get => Context.ModalClass; set => Context.ModalClass = value;
	}
	
	[Parameter]
	public string HeaderClass { 
		// Forwards to _layoutPopUp, which hands a value set before render on to the captured layout.
		get => _layoutPopUp.HeaderClass; set => _layoutPopUp.HeaderClass = value;
	}
	[Parameter]
	public string BodyClass
	{ 
		get => _layoutPopUp.BodyClass; set => _layoutPopUp.BodyClass = value;
	}
	[Parameter]
	public string FooterClass
	{ 
		get => _layoutPopUp.FooterClass; set => _layoutPopUp.FooterClass = value;
	}

	private async Task _onclickTrue()
	{
		// With CreateNew set or no Data, GetData builds a fresh object; otherwise UpdateData
		// writes the form onto the existing Data. For example, CreateNew false with Data set takes
		// UpdateData.
		Result = Context?.CreateNew == true || Context?.Data == null
			? await _hagform.GetData()
			: await _hagform.UpdateData((T)Context.Data);
		// When a handler is given, the modal is not hidden here; the handler decides.
		if (OnClickTrue != null)
		{
			OnClickTrue();
		}
		else
		{
			await Hide();
		}
		// Result is set before this cancellation so that the woken AwaitResult returns the new
		// value.
		await _resultCancelation.CancelAsync();
	}
	
	private async Task _onclickFalse()
	{
		// T is a reference type, so the false button yields a null result.
		Result = default!;
		if (OnClickFalse != null)
		{
			OnClickFalse();
		}
		else
		{
			await Hide();
		}
		await _resultCancelation.CancelAsync();
	}
	
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		await base.OnAfterRenderAsync(firstRender);

		// By the first after-render the form reference has been captured, so the initial Data can
		// be loaded into it.
		if (firstRender && Context?.Data != null)
		{
			_hagform.SetData((T)Context.Data);
		}
	}
	
	public override async Task SetParametersAsync(ParameterView parameters)
	{
		// The comparison has to happen before the base applies the parameters, because afterwards
		// IsShown already holds the new value. Update then runs only when the value actually
		// changes.
		var isShownChange = parameters.TryGetValue<bool>(nameof(IsShown), out var isShown) && isShown != IsShown;
		await base.SetParametersAsync(parameters);

		if (isShownChange)
		{
			await Update();
		}
	}
	
	#region Result
	private CancellationTokenSource _resultCancelation = new();
	
	public bool ResultAvailable { get; internal set; } = false;

	public T? Result { get; internal set; } = null;

	/// <summary>
	/// Sleeps in 15-minute steps until a button cancels _resultCancelation or the caller's token is
	/// cancelled. That cancellation surfaces as TaskCanceledException, which sets ResultAvailable
	/// and ends the loop; a delay that simply elapses starts another wait. Once the result has been
	/// read, the source is disposed and a new one takes its place for later clicks.
	/// </summary>
	public override async Task<T?> AwaitResult(CancellationToken? cancellationToken = null)
	{
		// The linked source cancels when either the button source or the caller's token cancels,
		// and it is disposed when the method returns.
		using var waitCancelation = CancellationTokenSource.CreateLinkedTokenSource(_resultCancelation.Token, cancellationToken ?? CancellationToken.None);
		while (!ResultAvailable)
			try
			{
				await Task.Delay(TimeSpan.FromMinutes(15), waitCancelation.Token);
			}
			catch (TaskCanceledException)
			{
				ResultAvailable = true;
			}
		// If ResultAvailable is already true, the loop is skipped, so a repeated call returns the
		// current Result at once and still replaces the source.
		_resultCancelation.Dispose();
		_resultCancelation = new();
		return Result;
	}

	public override async Task ResetResult()
	{
		// The next AwaitResult waits again. The body has no await, so the task completes
		// synchronously.
		ResultAvailable = false;
	}
	
	#endregion
}
