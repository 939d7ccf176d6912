/*
 * Integration tests against the SQLite database that the example program creates. Each test
 * instance saves a fresh customer with one order and two lines, a region with two territories, a
 * category, a supplier, and a demographic shared by two customers. The tests then check that data
 * through ObjectContext, connection-string and DbContext entry points. Customer IDs come from a
 * static counter, so data saved by earlier tests in the same run never clashes with the current
 * test's data.
 */
extern alias DbContextModel;
using System;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using DomainData;
using Entities;
using Example;
using Xunit;

// The tests share one database, so they run in turn, and the example starts it afresh.
public class DataContextTests
{
	/// <summary>
	/// Runs once, before the first test, so the database starts empty at each test run.
	/// </summary>
	static DataContextTests()
	{
		Program.CreateDatabase();
	}

	private static int _next;
	private Customers _customer;
	private Orders _order;
	private Region _region = new Region { RegionDescription = "North" };
	private Categories _category = new Categories();
	private Suppliers _supplier = new Suppliers();

	public DataContextTests()
	{
		// Gives C1, C2 and so on, one per test instance. The territory and extra-customer IDs
		// derive from it with the suffixes a, b and x.
		var id = "C" + ++_next;
		_customer = new Customers { CustomerID = id };
		_order = new Orders { Customers = _customer, Employees = new Employees(), Shippers = new Shippers(), OrderDate = new DateTime(2026, 1, 2), Freight = 1.5m, ShipCity = "Lyon" };
		_order.Order_Details.Add(new Order_Details { Products = new Products(), UnitPrice = 2.5m, Quantity = 3, Discount = 0.25f });
		_order.Order_Details.Add(new Order_Details { Products = new Products(), UnitPrice = 4m, Quantity = 1 });
		_region.Territories.Add(new Territories { TerritoryID = id + "a" });
		_region.Territories.Add(new Territories { TerritoryID = id + "b" });
		var demographic = new CustomerDemographics { CustomerTypeID = id, CustomerDesc = "Retail" };
		demographic.Customers.Add(_customer);
		demographic.Customers.Add(new Customers { CustomerID = id + "x" });
		using (var context = new DomainEntitiesContainer())
		{
			// Only the roots are added: the order graph comes in through the customer, and the
			// territories come in through the region.
			context.Customers.AddObject(_customer);
			context.Region.AddObject(_region);
			context.Categories.AddObject(_category);
			context.Suppliers.AddObject(_supplier);
			context.CustomerDemographics.AddObject(demographic);
			context.SaveChanges();
		}
	}

	[Fact]
	public void SavedEntitiesAreReadBackUpdatedAndDeleted()
	{
		var id = _customer.CustomerID;
		using (var context = new DomainEntitiesContainer())
		{
			var order = context.Orders.Single(o => o.OrderID == _order.OrderID);
			var line = context.Order_Details.Where(l => l.OrderID == order.OrderID).OrderBy(l => l.ProductID).First();
			// Quantity is compared as a short and Discount as a float, matching the types the
			// entities use.
			Assert.Equal(new object[] { id, new DateTime(2026, 1, 2), 1.5m, "Lyon", 2.5m, (short)3, 0.25f },
				new object[] { order.CustomerID, order.OrderDate, order.Freight, order.ShipCity, line.UnitPrice, line.Quantity, line.Discount });
			Assert.Equal(2, context.Territories.Where(t => t.RegionID == _region.RegionID).ToList().Count);
			Assert.Equal("North", context.Region.Single(r => r.RegionID == _region.RegionID).RegionDescription);
			// These Single calls assert only existence: each throws unless exactly one row
			// matches.
			context.Employees.Single(e => e.EmployeeID == order.EmployeeID);
			context.Shippers.Single(s => s.ShipperID == order.ShipVia);
			context.Products.Single(p => p.ProductID == line.ProductID);
			context.Customers.Single(c => c.CustomerID == id);
			context.CustomerDemographics.Single(d => d.CustomerTypeID == id);
			context.Categories.Single(c => c.CategoryID == _category.CategoryID);
			order.ShipCity = "Paris";
			context.Suppliers.DeleteObject(context.Suppliers.Single(s => s.SupplierID == _supplier.SupplierID));
			// One SaveChanges both updates the order and deletes the supplier.
			context.SaveChanges();
		}
		using (var context = new DomainEntitiesContainer())
		{
			Assert.Equal("Paris", context.Orders.Single(o => o.OrderID == _order.OrderID).ShipCity);
			Assert.Empty(context.Suppliers.Where(s => s.SupplierID == _supplier.SupplierID));
		}
	}

	[Fact]
	public void NavigationPropertiesLoadOnFirstAccess()
	{
		using (var context = new DomainEntitiesContainer())
		{
			var customer = context.Customers.Single(c => c.CustomerID == _customer.CustomerID);
			var lines = customer.Orders.Single().Order_Details;
			Assert.Equal(2, lines.Count);
			Assert.NotNull(lines.First().Products);
			// Each navigation property is read without an explicit load, so these counts come from
			// lazy loading.
			Assert.Equal(2, customer.CustomerDemographics.Single().Customers.Count);
			Assert.Equal(2, context.Region.Single(r => r.RegionID == _region.RegionID).Territories.Count);
		}
	}

	[Fact]
	public void ConnectionStringAndEntityConnectionReachTheSameData()
	{
		var connectionString = ConfigurationManager.ConnectionStrings["DomainEntitiesContainer"].ConnectionString;
		using (var byString = new DomainEntitiesContainer(connectionString))
		using (var byConnection = new DomainEntitiesContainer(new EntityConnection(connectionString)))
		{
			Assert.Equal("Lyon", byString.Orders.Single(o => o.OrderID == _order.OrderID).ShipCity);
			Assert.Equal("Lyon", byConnection.Orders.Single(o => o.OrderID == _order.OrderID).ShipCity);
		}
	}

	[Fact]
	public void DbContextReadsFindsAddsAndSaves()
	{
		var category = new Categories();
		using (var context = new DbContextModel::DomainData.DomainEntitiesContainer())
		{
			Assert.Equal(2, context.Set<Order_Details>().Where(l => l.OrderID == _order.OrderID).ToList().Count);
			Assert.Equal("North", context.Set<Region>().Find(_region.RegionID).RegionDescription);
			context.Set<Categories>().Add(category);
			context.SaveChanges();
		}
		// The new category's ID is one past the category this test's constructor just saved, since
		// no other category is inserted in between.
		Assert.Equal(_category.CategoryID + 1, category.CategoryID);
		// Calling the model's OnModelCreating is expected to throw, so this context cannot build a
		// model from code.
		Assert.Throws<UnintentionalCodeFirstException>(() => new CodeFirst().Build());
	}

	private class CodeFirst : DbContextModel::DomainData.DomainEntitiesContainer
	{
		public void Build()
		{
			// Exists only to reach the protected OnModelCreating from outside the context.
			OnModelCreating(new DbModelBuilder());
		}
	}

	[Fact]
	public void ExamplePrintsTheSavedOrderAndItsLines()
	{
		var output = new StringWriter();
		Console.SetOut(output);
		// Main recreates the database before saving, so its order gets ID 1 and its products get
		// IDs 1 and 2, whatever earlier tests saved.
		Program.Main();
		// Line endings are replaced with | so the comparison does not depend on the platform's
		// newline. The float discount 0.1f prints as 0.1.
		Assert.Equal("Order 1 for ALFKI, to Berlin|  product 1: 12 at 18, discount 0|  product 2: 5 at 9.5, discount 0.1|", output.ToString().Replace(Environment.NewLine, "|"));
	}
}
