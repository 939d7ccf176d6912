/*
 * Checks in memory, without a database, that setting either end of a relationship updates the
 * other end and the foreign key. Also checks that FixupCollection skips duplicates and reports
 * cleared items.
 */
using System.Collections.Generic;
using System.Linq;
using Entities;
using Xunit;

public class EntityTests
{
	[Fact]
	public void OrdersKeepsLinksAndKeysInStep()
	{
		var customer = new Customers { CustomerID = "ALFKI" };
		var order = new Orders { Customers = customer, Employees = new Employees { EmployeeID = 3 }, Shippers = new Shippers { ShipperID = 2 } };
		var line = new Order_Details();
		order.Order_Details.Add(line);
		// The keys are copied from the linked objects: CustomerID from the customer, and
		// EmployeeID and ShipVia from the employee and shipper.
		Assert.Equal(new object[] { "ALFKI", 3, 2 }, new object[] { order.CustomerID, order.EmployeeID, order.ShipVia });
		Assert.Contains(order, order.Employees.Orders);
		Assert.Contains(order, order.Shippers.Orders);
		Assert.Same(order, line.Orders);

		customer.Orders.Remove(order);
		order.Order_Details.Remove(line);
		Assert.Null(order.Customers);
		Assert.Null(line.Orders);
	}

	[Fact]
	public void OrderDetailsKeepsOrderAndProductInStep()
	{
		var line = new Order_Details { Orders = new Orders { OrderID = 10 }, Products = new Products { ProductID = 7 } };
		Assert.Equal(10, line.OrderID);
		Assert.Equal(7, line.ProductID);
		Assert.Contains(line, line.Orders.Order_Details);
		Assert.Contains(line, line.Products.Order_Details);
	}

	[Fact]
	public void RegionKeepsTerritoriesInStep()
	{
		var region = new Region { RegionID = 4 };
		var territory = new Territories();
		region.Territories.Add(territory);
		Assert.Same(region, territory.Region);
		Assert.Equal(4, territory.RegionID);

		territory.Region = null;
		Assert.Empty(region.Territories);
	}

	[Fact]
	public void CustomerDemographicsMirrorsCustomers()
	{
		var demographic = new CustomerDemographics();
		var customer = new Customers();
		demographic.Customers.Add(customer);
		Assert.Contains(demographic, customer.CustomerDemographics);

		customer.CustomerDemographics.Remove(demographic);
		Assert.Empty(demographic.Customers);
	}

	[Fact]
	public void FixupCollectionSkipsDuplicatesAndReportsEachClearedItem()
	{
		var list = new FixupCollection<string> { "a", "a", "b" };
		var removed = new List<object>();
		// The handler reads OldItems without a null check, so Clear must report each removed item
		// rather than a reset carrying none. The duplicate a was never stored, so it appears once.
		list.CollectionChanged += (s, e) => removed.AddRange(e.OldItems.Cast<object>());
		list.Clear();
		Assert.Equal(new object[] { "a", "b" }, removed);
	}

	[Fact]
	public void ChangedKeyDropsStaleLinkButKeepsNewKeyWhileClearedLinkNullsKey()
	{
		var order = new Orders { Customers = new Customers { CustomerID = "A" }, Shippers = new Shippers { ShipperID = 5 } };
		order.CustomerID = "B";
		Assert.Null(order.Customers);
		Assert.Equal("B", order.CustomerID);
		// Setting ShipVia to the shipper's own ID keeps the link, while clearing the link nulls
		// the nullable ShipVia.
		order.ShipVia = 5;
		Assert.NotNull(order.Shippers);
		order.Shippers = null;
		Assert.Null(order.ShipVia);

		var territory = new Territories { Region = new Region { RegionID = 1 } };
		// For a territory, a changed RegionID drops the Region but keeps the new value, as with
		// CustomerID above.
		territory.RegionID = 2;
		Assert.Null(territory.Region);
		Assert.Equal(2, territory.RegionID);
	}

	[Fact]
	public void MovingToAnotherParentLeavesTheFirstParentsList()
	{
		var first = new Orders();
		var line = new Order_Details { Orders = first };
		// Adding the line to a second parent's collection must take it out of the first parent's
		// list.
		new Orders().Order_Details.Add(line);
		Assert.Empty(first.Order_Details);

		var customer = new Customers();
		var order = new Orders { Customers = customer };
		new Customers().Orders.Add(order);
		Assert.Empty(customer.Orders);

		var region = new Region();
		var territory = new Territories { Region = region };
		territory.Region = new Region();
		Assert.Empty(region.Territories);
	}
}
