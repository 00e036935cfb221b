/*
 * Plain record that the example's modal forms create and edit.
 */
namespace Hag.Modals.Example;

public class Person
{
	public string? Name { get; set; }
	public int Age { get; set; }
}
