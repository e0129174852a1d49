/*
 * Checks how ArgumentParser matches arguments against schemata and how it picks arguments by exact
 * type.
 */
using System;
using torneTec.EIF.Datahandler.Fuctions;
using Xunit;

public class ArgumentParserTests
{
  [Fact]
  public void CheckArgumentSchemaGivesTheFirstExactFit()
  {
    Type[][] schemata =
    {
      new[] { typeof(string), typeof(int) },
      new[] { typeof(object) },
      new[] { typeof(string) },
      new[] { typeof(string) },
    };

    Assert.Equal(0, ArgumentParser.CheckArgumentSchema(new object[] { "a", 1 }, schemata));
    // A lone string takes schema 2, not schema 1 of object, so fits go by exact type, and the
    // identical schema 3 loses to the first fit. A double, a null and three arguments fit nothing
    // and give -1.
    Assert.Equal(2, ArgumentParser.CheckArgumentSchema(new object[] { "a" }, schemata));
    Assert.Equal(-1, ArgumentParser.CheckArgumentSchema(new object[] { 1.5 }, schemata));
    Assert.Equal(-1, ArgumentParser.CheckArgumentSchema(new object[] { null }, schemata));
    Assert.Equal(-1, ArgumentParser.CheckArgumentSchema(new object[] { "a", 1, 2 }, schemata));
  }

  [Fact]
  public void GetObjectsOfTypePicksTheExactType()
  {
    object[] args = { null, "a", 1, "b" };

    Assert.Equal("a", ArgumentParser.GetObjectOfType<string>(args));
    // No argument is exactly object, so the object lookups give null and an empty list. With no
    // long present, the long lookup gives 0.
    Assert.Null(ArgumentParser.GetObjectOfType<object>(args));
    Assert.Equal(0L, ArgumentParser.GetObjectOfType<long>(args));
    Assert.Equal(new[] { "a", "b" }, ArgumentParser.GetObjectsOfType<string>(args));
    Assert.Empty(ArgumentParser.GetObjectsOfType<object>(args));
  }
}
