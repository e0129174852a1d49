namespace torneTec.EIF.Datahandler.Definitions
{
  using Container = torneTec.EIF.Container.Container;

  /// <summary>
  /// Loads the state that a Container handle carries and builds new handles from it.
  /// </summary>
  public interface IDatahandler
  {
    bool ObjectBaseSet(Container handle, Container flags);

    Container AddDefaultObject(Container handle, string entityType, Container flags);

    string GetEntityType(Container handle, Container flags);

    Container CreateHandle(Container handle, string entityTypeName, Container flags);
  }
}
