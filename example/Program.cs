/*
 * Runs a round trip against a fresh SQLite database. It builds one order with its customer,
 * employee, shipper and two lines, and saves the graph through a single AddObject. It then reads
 * the customer in a new context and prints its orders and their lines.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using DomainData;
using Entities;

namespace Example
{
	public static class Program
	{
		public static void Main()
		{
			CreateDatabase();
			using (var context = new DomainEntitiesContainer())
			{
				var order = new Orders { Customers = new Customers { CustomerID = "ALFKI" }, Employees = new Employees(), Shippers = new Shippers(), ShipCity = "Berlin" };
				order.Order_Details.Add(new Order_Details { Products = new Products(), UnitPrice = 18m, Quantity = 12 });
				order.Order_Details.Add(new Order_Details { Products = new Products(), UnitPrice = 9.5m, Quantity = 5, Discount = 0.1f });
				// Adding the order also adds every related object reachable from it, so one
				// SaveChanges writes all of them.
				context.Orders.AddObject(order);
				context.SaveChanges();
			}
			using (var context = new DomainEntitiesContainer())
			{
				var customer = context.Customers.Single(c => c.CustomerID == "ALFKI");
				// A second context makes these reads come from the database rather than from
				// objects still tracked by the first.
				foreach (var order in customer.Orders)
				{
					Console.WriteLine("Order {0} for {1}, to {2}", order.OrderID, customer.CustomerID, order.ShipCity);
					foreach (var line in order.Order_Details)
					{
						Console.WriteLine("  product {0}: {1} at {2}, discount {3}", line.ProductID, line.Quantity, line.UnitPrice, line.Discount);
					}
				}
			}
		}

		/// <summary>
		/// Starts a fresh DomainEntities.db from DomainEntities.sql, so the example can run again.
		/// </summary>
		public static void CreateDatabase()
		{
			File.Delete("DomainEntities.db");
			using (var connection = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection())
			{
				connection.ConnectionString = "Data Source=DomainEntities.db";
				connection.Open();
				var command = connection.CreateCommand();
				command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DomainEntities.sql"));
				// The whole script is sent as one command.
				command.ExecuteNonQuery();
			}
		}
	}
}
