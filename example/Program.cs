/*
 * Fills a store with three named top-level parts of type "Part" and hands it to a Datahandler in a
 * Container handle. The handle carries the store's Access and its Name accessor. The program then
 * prints what the handler and the Nameable lookups give back. The parts are linked before
 * CreateHandle so that the handle it returns lists them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.EIF.Container;
using torneTec.EIF.Datahandler.Definitions;
using torneTec.EIF.Datahandler.Function;
using torneTec.EIF.Datahandler.Palladion;

// The host's part: a store with a few named parts of the entity type "Part", handed to the
// library in a Container handle.
Access access = new Access();
// Reads each object's "Name" attribute. The handle carries it under the name "Name", and the lines
// below print names through it.
IDataAccessor<string> names = access.DataAspect.GetDataAccessor<string>("Name");
Container handle = new Container()
  .Add(typeof(Access), access)
  .Add("DataKernel", typeof(Access), access)
  .Add("Name", typeof(IDataAccessor<string>), names);
IRelationAccessor parts = access.DataAspect.GetRelationAccessor("Part", handle);
foreach (string name in new[] { "Wheel", "Axle", "Frame" })
{
  // The generator stamps the new object's EntityTypeName with "Part", and the cast opens its
  // Attributes for setting the name.
  ObjectBase part = (ObjectBase)access.DataAspect.GetGenerator<IObjectBase>("Part").Generate();
  part.Attributes["Name"] = name;
  // A null parent makes each part a top node, which is what CreateHandle lists for a handle
  // without a parent object.
  parts.Add(part, null);
}

IDatahandler datahandler = new Datahandler(handle, null);
Container partHandle = datahandler.CreateHandle(handle, "Part", null);
Console.WriteLine("CreateHandle lists: " + string.Join(", ", partHandle.Get<IEnumerable<IObjectBase>>().Select(names.GetValue)));
Console.WriteLine("ObjectBaseSet: " + datahandler.ObjectBaseSet(partHandle, null));
Container added = datahandler.AddDefaultObject(partHandle, "Part", null);
Console.WriteLine("AddDefaultObject: Success " + added.Get<bool>("Success") + ", entity type " + added.Get<string>("EntityTypeName"));
Console.WriteLine("GetEntityType: " + datahandler.GetEntityType(added, null));

// GetObjectOfName gives the single part with that name. The tests show it gives null when none
// matches or more than one does, so "Gear" prints nothing found.
Console.WriteLine("GetObjectOfName Axle: " + names.GetValue(Nameable.GetObjectOfName(partHandle, "Axle", null)));
Console.WriteLine("GetObjectsOfName Wheel: " + Nameable.GetObjectsOfName(partHandle, "Wheel", null).Count() + " found");
Console.WriteLine("GetObjectOfName Gear: " + (Nameable.GetObjectOfName(partHandle, "Gear", null) == null ? "nothing found" : "found"));
