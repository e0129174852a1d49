/*
 * Wraps a handle container by caching its access objects, current parent object, relation
 * accessor, children and generator in fields. It answers requests with cloned handles that carry
 * extra entries: Success, Parent, EntityTypeName, the relation accessor, the generator and the
 * children. ObjectBaseSet fills the cache, and ObjectBaseCheck reloads it when a handle refers to
 * a different object. The handle-less CreateHandle overloads and Add depend on that cache, so
 * ObjectBaseSet must run before them.
 */
using System;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.EIF.Container;

namespace torneTec.EIF.Datahandler.Palladion
{
  using Container = torneTec.EIF.Container.Container;
  public class Datahandler : torneTec.EIF.Datahandler.Definitions.IDatahandler
  {
    #region Samples storage, extend it for your case

    protected object baseObject;

    protected Access access;
    /// <summary>
    /// Read from the handle under the "DataKernel" key, separately from the unnamed Access entry.
    /// </summary>
    protected Access kernel;
    protected IObjectBase iObjectBase;
    protected IRelationAccessor iRel;
    protected List<IObjectBase> iChildren;
    protected IGenerator<IObjectBase> iGen;
    /// <summary>
    /// Holds the last handle passed to ObjectBaseSet; the CreateHandle overloads without a handle
    /// parameter clone this one.
    /// </summary>
    protected Container handle;
    protected IDataAccessor<string> iDatEntityTypeName;

    #endregion Samples
    #region General

    #region Constructors

    /// <summary>
    /// Leaves every cached field null; a subclass must call ObjectBaseSet before using the methods
    /// that rely on the cache.
    /// </summary>
    protected Datahandler(object baseObject)
    {
      this.baseObject = baseObject;
    }

    public Datahandler(Container handle, Container flags)
    {
      this.baseObject = null;
      ObjectBaseSet(handle, flags);
    }

    #endregion Constructors
    #region DataHandling

    /// <summary>
    /// Returns false when the handle has no generator, but the fields assigned before that check
    /// have already been overwritten by then.
    /// </summary>
    public virtual bool ObjectBaseSet(Container handle, Container flags)
    {
      access = handle.Get<Access>();
      kernel = handle.Get<Access>("DataKernel");
      iObjectBase = handle.Get<IObjectBase>();
      iRel = handle.Get<IRelationAccessor>();

      IEnumerable<IObjectBase> iChildrenTmp = handle.Get<IEnumerable<IObjectBase>>();
      // Copies the children into a new list, or uses an empty list when the handle has none, so
      // iChildren is never null after this point.
      iChildren = iChildrenTmp != null ? new List<IObjectBase>(iChildrenTmp) : new List<IObjectBase>();

      this.handle = handle;
      iGen = handle.Get<IGenerator<IObjectBase>>();
      if (iGen == null) { return false; }
      // Prefers an unnamed string accessor already in the handle, and otherwise falls back to the
      // "EntityTypeName" accessor from access.
      iDatEntityTypeName = this.handle.Get<IDataAccessor<string>>()
        ?? access.DataAspect.GetDataAccessor<string>("EntityTypeName");

      return true;
    }

    public virtual Container AddDefaultObject(Container handle, string entityType, Container flags)
    {
      Boolean success = true;
      // With no generator, or a generator that returns null, a handle is still returned, but with
      // Success false.
      IObjectBase iObject = iGen?.Generate();
      if (iObject == null) { success = false; }
      return CreateHandle(handle, success, iObject, flags);
    }

    public virtual string GetEntityType(Container handle, Container flags)
    {
      // On the first call, reads the type name from the handle's object and stores it under
      // "EntityTypeName"; later calls find the stored string directly.
      return handle.Get<String>("EntityTypeName") ?? handle.Add("EntityTypeName", typeof(String), iDatEntityTypeName.GetValue(handle.Get<IObjectBase>())).Get<String>("EntityTypeName");
    }

    public virtual Container CreateHandle(Container handle, string entityTypeName, Container flags)
    {
      Container contResult = handle.Clone();
      
      // Get variables
      Access iContainer = handle.Get<Access>();
      IObjectBase iParent = handle.Get<IObjectBase>();

      IRelationAccessor iRelation = iContainer.DataAspect.GetRelationAccessor(entityTypeName, handle);

      IGenerator<IObjectBase> iGenerator = iContainer.DataAspect.GetGenerator<IObjectBase>(entityTypeName);

      // Without a parent object, the relation's top nodes stand in for the children.
      IEnumerable<IObjectBase> iChildren = iParent != null ? iRelation.Children(iParent) : iRelation.TopNodes;
      contResult.Add(typeof(IObjectBase), iParent);
      contResult.Add(typeof(IRelationAccessor), iRelation);
      contResult.Add(typeof(IGenerator<IObjectBase>), iGenerator);
      contResult.Add(typeof(IEnumerable<IObjectBase>), iChildren);

      return contResult;
    }

    protected IDataAccessor<T> GetDataAccessor<T>(Container handle, String name, Container flags)
    {
      // Looks the accessor up by name in the handle first; only on a miss does it ask access and
      // store the result in the handle.
      IDataAccessor<T> iAccessor = handle.Get< IDataAccessor<T> >(name);
      if (iAccessor == null)
      {
        iAccessor = access.DataAspect.GetDataAccessor<T>(name);
        if (iAccessor != null)
        {
          handle.Add( typeof( IDataAccessor<T> ), iAccessor );
        }
      }
      return iAccessor;
    }

    #endregion Data Handling
    #region private Methods

    protected virtual bool ObjectBaseCheck(Container handle, Container flags)
    {
      IObjectBase iObject = handle.Get<IObjectBase>();

      // Short-circuits: a null object returns false without touching the cache, and the same
      // object skips the reload.
      return iObject != null && (iObjectBase == iObject || ObjectBaseSet(handle, flags));
    }

    protected virtual Container CreateHandle(Container handle, bool success, IEnumerable<IObjectBase> iObjectList, Container flags)
    {
      Container hdlResult = handle.Clone();
      // Success is always added; on failure the object list entry is set to null instead of the
      // given list.
      hdlResult.Add("Success", typeof(Boolean), success);
      if (success)
      {
        hdlResult.Add(typeof(IEnumerable<IObjectBase>), iObjectList);
      }
      else
      {
        hdlResult.Add(typeof(IEnumerable<IObjectBase>), null);
      }
      return hdlResult;
    }

    protected virtual Container CreateHandle(Boolean success, IEnumerable<IObjectBase> iObjectList, Container flags)
    {
      return CreateHandle(handle, success, iObjectList, flags);
    }

    protected virtual Container CreateHandle(Container handle, bool success, IObjectBase iObjectBase, Container flags)
    {
      Container hdlResult = handle.Clone();
      hdlResult.Add("Success", typeof(Boolean), success);
      // The parameter shadows the field, so Parent is the cached parent object, while the object
      // passed in is stored under IObjectBase.
      hdlResult.Add("Parent", typeof(IObjectBase), this.iObjectBase);
      if (iObjectBase != null) { hdlResult.Add("EntityTypeName", typeof(String), this.iDatEntityTypeName.GetValue(iObjectBase)); }
      if (iRel != null) { hdlResult.Add(typeof(IRelationAccessor), iRel); }
      if (iGen != null) { hdlResult.Add(typeof(IGenerator<IObjectBase>), iGen); }
      if (!success)
      {
        hdlResult.Add(typeof(IObjectBase), iObjectBase);
      }
      else
      {
        hdlResult.Add(typeof(IObjectBase), iObjectBase);
        // Children are added only on success, and only when both a relation accessor and an object
        // exist.
        if (iRel != null && iObjectBase != null)
        {
          hdlResult.Add(typeof(IEnumerable<IObjectBase>), iRel.Children(iObjectBase));
        }
      }
      return hdlResult;
    }

    protected virtual Container CreateHandle(Boolean success, IObjectBase iObjectBase, Container flags)
    {
      return CreateHandle(handle, success, iObjectBase, flags);
    }


    protected virtual Container Add(Boolean success, IObjectBase iObjectBase, Container flags)
    {
      // With no cached parent, the object is not linked and success passes through unchanged;
      // otherwise a failed link turns success false.
      if (this.iObjectBase != null)
      {
        if (iRel.Add(iObjectBase, this.iObjectBase).Succeeded == false)
        {
          success = false;
        }
      }

      return CreateHandle(success, iObjectBase, flags);
    }

    #endregion private Methods
    #endregion General
  }
}
