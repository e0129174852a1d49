// Stands in for the outside torneTec.Common.Foundation package's generator interface.
namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
  public interface IGenerator<T>
  {
    T Generate();
  }
}
