/*
 * Tests Datahandler and Nameable against the in-memory store. Each handle starts from Root, which
 * carries the store's Access and its Name accessor. PartHandle adds a parent object, or null, and
 * lets CreateHandle fill in the Part relation's listing. Objects must therefore be linked before
 * it is called to show up. Sub opens the handler's protected linking, accessor lookup, reload and
 * result building to the tests.
 */
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using torneTec.EIF.Container;
using torneTec.EIF.Datahandler.Function;
using torneTec.EIF.Datahandler.Palladion;
using Xunit;

public class DatahandlerTests
{
  /// <summary>
  /// xUnit makes a new instance for each test, so each test starts from an empty store.
  /// </summary>
  private Access access = new Access();

  // The host's handle: the store's Access, and its "Name" accessor under the name "Name".
  private Container Root()
  {
    return new Container().Add(typeof(Access), access)
      .Add("Name", typeof(IDataAccessor<string>), access.DataAspect.GetDataAccessor<string>("Name"));
  }

  private ObjectBase Part(string name)
  {
    ObjectBase obj = (ObjectBase)access.DataAspect.GetGenerator<IObjectBase>("Part").Generate();
    obj.Attributes["Name"] = name;
    return obj;
  }

  // The handle of the "Part" relation, under parent when one is given.
  private Container PartHandle(IObjectBase parent)
  {
    // With a null parent the handle lists the relation's top nodes, otherwise that parent's
    // children.
    Container root = Root().Add(typeof(IObjectBase), parent);
    return new Datahandler(root, null).CreateHandle(root, "Part", null);
  }

  private class Sub : Datahandler
  {
    public Sub(Container handle) : base(handle, null)
    {
    }

    public Container Link(IObjectBase obj)
    {
      return Add(true, obj, null);
    }

    public IDataAccessor<string> Accessor(Container handle, string name)
    {
      return GetDataAccessor<string>(handle, name, null);
    }

    public bool Check(Container handle)
    {
      return ObjectBaseCheck(handle, null);
    }

    public Container Result(bool success, IEnumerable<IObjectBase> list)
    {
      return CreateHandle(success, list, null);
    }
  }

  [Fact]
  public void ObjectBaseSetNeedsAGeneratorAndPrefersTheHandlesAccessor()
  {
    Container root = Root();
    Datahandler handler = new Datahandler(root, null);
    // A bare root fails ObjectBaseSet, while the handle built by CreateHandle passes.
    Assert.False(handler.ObjectBaseSet(root, null));
    Container handle = handler.CreateHandle(root, "Part", null);
    Assert.True(handler.ObjectBaseSet(handle, null));
    Assert.Equal("Part", handler.GetEntityType(new Container().Add(typeof(IObjectBase), Part("a")), null));

    // An unnamed accessor in the handle takes over the reading of the entity type, so after the
    // reload it reads Name and gives "a".
    handle.Add(typeof(IDataAccessor<string>), access.DataAspect.GetDataAccessor<string>("Name"));
    Assert.True(handler.ObjectBaseSet(handle, null));
    Assert.Equal("a", handler.GetEntityType(new Container().Add(typeof(IObjectBase), Part("a")), null));
  }

  [Fact]
  public void CreateHandleListsTopNodesOrChildrenOnAClone()
  {
    ObjectBase top = Part("top"), child = Part("child");
    IRelationAccessor parts = access.DataAspect.GetRelationAccessor("Part", null);
    parts.Add(top, null);
    parts.Add(child, top);
    Container root = Root();

    Assert.Equal(new IObjectBase[] { top }, new Datahandler(root, null).CreateHandle(root, "Part", null).Get<IEnumerable<IObjectBase>>());
    // CreateHandle fills a clone, so the root stays without a list.
    Assert.Null(root.Get<IEnumerable<IObjectBase>>());
    Assert.Equal(new IObjectBase[] { child }, PartHandle(top).Get<IEnumerable<IObjectBase>>());
  }

  [Fact]
  public void AddDefaultObjectReturnsTheNewObjectUnderTheCachedParent()
  {
    ObjectBase parent = Part("p");
    Container handle = PartHandle(parent);
    Container result = new Datahandler(handle, null).AddDefaultObject(handle, "Part", null);

    Assert.True(result.Get<bool>("Success"));
    // The new object is not the parent but is recorded under it in the Parent slot.
    Assert.NotSame(parent, Assert.IsType<ObjectBase>(result.Get<IObjectBase>()));
    Assert.Equal("Part", result.Get<string>("EntityTypeName"));
    Assert.Same(parent, result.Get<IObjectBase>("Parent"));

    Container root = Root();
    // Without CreateHandle first, adding fails.
    Assert.False(new Datahandler(root, null).AddDefaultObject(root, "Part", null).Get<bool>("Success"));
  }

  [Fact]
  public void GetEntityTypeStoresTheTypeInTheHandle()
  {
    Container handle = PartHandle(null);
    Datahandler handler = new Datahandler(handle, null);
    Container obj = new Container().Add(typeof(IObjectBase), Part("a"));

    Assert.Equal("Part", handler.GetEntityType(obj, null));
    // GetEntityType writes the type back into the handle, and a type already stored there wins
    // over the object's attribute.
    Assert.Equal("Part", obj.Get<string>("EntityTypeName"));
    obj.Add("EntityTypeName", typeof(string), "Stored");
    Assert.Equal("Stored", handler.GetEntityType(obj, null));
  }

  [Fact]
  public void SubclassLinksLooksUpAndReloads()
  {
    ObjectBase parent = Part("p"), made = Part("m"), other = Part("o"), later = Part("l");
    Sub handler = new Sub(PartHandle(parent));
    IRelationAccessor parts = access.DataAspect.GetRelationAccessor("Part", null);

    Assert.True(handler.Link(made).Get<bool>("Success"));
    Assert.Equal(new IObjectBase[] { made }, parts.Children(parent));
    // A second link of the same object fails, as the relation keeps one parent per child, yet the
    // result still carries the object.
    Container failed = handler.Link(made);
    Assert.False(failed.Get<bool>("Success"));
    Assert.Same(made, failed.Get<IObjectBase>());

    Container handle = new Container();
    // With an empty handle, the accessor is made and left in the unnamed slot. One already stored
    // under the asked name is returned instead.
    IDataAccessor<string> found = handler.Accessor(handle, "Name");
    Assert.Same(found, handle.Get<IDataAccessor<string>>());
    IDataAccessor<string> named = access.DataAspect.GetDataAccessor<string>("EntityTypeName");
    Assert.Same(named, handler.Accessor(handle.Add("Name", typeof(IDataAccessor<string>), named), "Name"));

    Assert.False(handler.Check(new Container()));
    // Check reloads from the handle it passes, so the next Link goes under other.
    Assert.True(handler.Check(PartHandle(other)));
    handler.Link(later);
    Assert.Equal(new IObjectBase[] { later }, parts.Children(other));

    IObjectBase[] list = { parent };
    Assert.Same(list, handler.Result(true, list).Get<IEnumerable<IObjectBase>>());
    // Only a successful result carries the given list, as the same instance.
    Assert.Null(handler.Result(false, list).Get<IEnumerable<IObjectBase>>());
  }

  [Fact]
  public void NameableGivesOnlyASingleMatch()
  {
    ObjectBase a = Part("a"), b1 = Part("b"), b2 = Part("b");
    IRelationAccessor parts = access.DataAspect.GetRelationAccessor("Part", null);
    parts.Add(a, null);
    parts.Add(b1, null);
    parts.Add(b2, null);
    Container handle = PartHandle(null);

    Assert.Same(a, Nameable.GetObjectOfName(handle, "a", null));
    // Two matches give null just as no match does, while GetObjectsOfName returns both.
    Assert.Null(Nameable.GetObjectOfName(handle, "b", null));
    Assert.Null(Nameable.GetObjectOfName(handle, "c", null));
    Assert.Equal(new IObjectBase[] { b1, b2 }, Nameable.GetObjectsOfName(handle, "b", null));
  }
}
