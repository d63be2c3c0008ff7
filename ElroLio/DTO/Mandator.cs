/*
 * Plain data holder for a mandator's numeric id, name and description.
 */
namespace ElroLio.DTO
{
  public class Mandator
  {
    public int Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
  }
}
