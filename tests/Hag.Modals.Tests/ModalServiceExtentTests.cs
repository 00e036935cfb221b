/*
 * Drives the form modals in a bUnit context through a real ModalService and a rendered ModalHost,
 * acting as a user would. Each flow starts a ShowHagForm call and keeps its task without awaiting
 * it, because the task only finishes after a button in the modal is clicked. The test then fills
 * the inputs by name, clicks a button by its text, and awaits the result. Two tests render
 * HagModal directly to check its parameters without the service.
 */
using Bunit;
using Hag.Modals.Extents;
using Ishtar.Modals;
using Ishtar.Modals.Abstractions.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Hag.Modals.Tests;

/// <summary>
/// Its Name and Age properties appear as inputs named Name and Age.
/// </summary>
public class Person
{
	public string? Name { get; set; }
	public int Age { get; set; }
}

public class ModalServiceExtentTests : BunitContext
{
	private readonly IRenderedComponent<ModalHost> _host;
	private readonly IModalService _modals;

	public ModalServiceExtentTests()
	{
		// Registered before the host renders, and _modals is resolved from the same container.
		Services.AddScoped<IModalService, ModalService>();
		_host = Render<ModalHost>();
		_modals = Services.GetRequiredService<IModalService>();
	}

	/// <summary>
	/// WaitForElement covers the rerender that follows Show, since the input may not exist yet;
	/// values go in as text, so "31" checks conversion to int.
	/// </summary>
	private void Fill(string name, string value) => _host.WaitForElement($"input[name={name}]").Change(value);

	/// <summary>
	/// Single fails the test if no button or several buttons carry the label.
	/// </summary>
	private void Click(string label) => _host.FindAll("button").Single(button => button.TextContent == label).Click();

	[Fact]
	public async Task CreateGivesNewRecordWithTypedValues()
	{
		var result = _modals.ShowHagFormModal<Person>("Nouvelle personne", "Créer", "Annuler");
		Fill("Name", "Ann");
		Fill("Age", "31");
		Assert.Contains("Nouvelle personne", _host.Find("div.ishtar-medium-modal").TextContent);
		// The cancel label renders before the confirm label.
		Assert.Equal(["Annuler", "Créer"], _host.FindAll("button").Select(button => button.TextContent));
		Click("Créer");
		var person = await result;
		Assert.Equal(("Ann", 31), (person!.Name, person.Age));
		// Confirming also closes the modal, so no modal frame is left.
		Assert.Empty(_host.FindAll(".ishtar-modal"));
	}

	[Fact]
	public async Task EditWritesTypedValuesIntoSameRecord()
	{
		var person = new Person { Name = "Bob", Age = 40 };
		var result = _modals.ShowHagFormLargeModal("Modifier", person, false);
		Assert.Equal("Bob", _host.WaitForElement("div.ishtar-large-modal input[name=Name]").GetAttribute("value"));
		Fill("Age", "41");
		Click("Valider");
		Assert.Same(person, await result);
		Assert.Equal(("Bob", 41), (person.Name, person.Age));
	}

	[Fact]
	public async Task CreateNewWithRecordLeavesRecordUnchanged()
	{
		var person = new Person { Name = "Bob", Age = 40 };
		var result = _modals.ShowHagFormSmallModal("Copier", person, true);
		Fill("Name", "Carl");
		Click("Valider");
		var copy = await result;
		Assert.NotSame(person, copy);
		// The copy keeps the Age of 40 it was not given.
		Assert.Equal(("Carl", 40), (copy!.Name, copy.Age));
		Assert.Equal("Bob", person.Name);
	}

	[Fact]
	public async Task FalseButtonGivesNullAndLeavesRecordUnchanged()
	{
		var person = new Person { Name = "Bob", Age = 40 };
		var result = _modals.ShowHagFormMediumPlusModal("Modifier", person, false);
		// Name is typed but then cancelled, so nothing reaches the record.
		Fill("Name", "Carl");
		Click("Fermer");
		Assert.Null(await result);
		Assert.Equal("Bob", person.Name);
		Assert.Empty(_host.FindAll(".ishtar-modal"));
	}

	[Fact]
	public void CallerContextSetsReadOnlyAndClass()
	{
		// ModalClass replaces the frame's class, which is why the selector below looks for
		// my-modal.
		_ = _modals.ShowHagFormModal<Person>(new HagModalContext { Description = "Voir", ReadOnly = true, ModalClass = "my-modal", Data = new Person() });
		_host.WaitForElement("div.my-modal input");
		Assert.All(_host.FindAll("input"), input => Assert.True(input.HasAttribute("readonly")));
	}

	[Fact]
	public async Task OwnOnClickTrueRunsInsteadOfHide()
	{
		var clicked = false;
		var modal = Render<HagModal<Person>>(parameters => parameters
			.Add(m => m.Context, new HagModalContext { TrueButton = "Valider" })
			.Add(m => m.IsShown, true)
			.Add(m => m.OnClickTrue, () => clicked = true));
		modal.Find("input[name=Name]").Change("Ann");
		// Taken before the click so the result set by that click is caught.
		var result = modal.Instance.AwaitResult();
		modal.FindAll("button").Single(button => button.TextContent == "Valider").Click();
		Assert.Equal("Ann", (await result)!.Name);
		Assert.True(clicked);
		// A given OnClickTrue replaces the hide step, yet the result is still delivered.
		Assert.True(modal.Instance.IsShown);
	}

	[Fact]
	public void LayoutClassesGivenBeforeFirstRenderAreUsed()
	{
		var modal = Render<HagModal<Person>>(parameters => parameters
			.Add(m => m.Context, new HagModalContext { Description = "Voir" })
			.Add(m => m.HeaderClass, "my-header"));
		Assert.Equal("Voir", modal.Find("div.my-header").TextContent);
	}

	[Fact]
	public async Task AwaitResultEndsWhenTokenIsCancelled()
	{
		var modal = await _modals.Show<HagModal<Person>>(new HagModalContext { Data = new Person() });
		using var cancelation = new CancellationTokenSource(TimeSpan.FromMilliseconds(50));
		// Cancelling ends the wait with null rather than an exception; the 5-second WaitAsync
		// makes a hang fail instead of blocking.
		Assert.Null(await modal.AwaitResult(cancelation.Token).WaitAsync(TimeSpan.FromSeconds(5)));
	}
}
