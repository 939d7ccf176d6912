/*
 * Entity Framework ObjectContext for the DomainEntitiesContainer model, giving typed query and
 * change-tracking access to eleven entity sets. All three constructors pass the same container
 * name to the base class and turn lazy loading on, so they differ only in how the connection is
 * supplied. Each set property creates its ObjectSet on first read and keeps it in a private field,
 * so later reads on the same context share one set.
 */
namespace DomainData
{
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.EntityClient;
    
    public class DomainEntitiesContainer : ObjectContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework look up a connection string entry of that name
        /// in the application configuration.
        /// </summary>
        public const string ConnectionString = "name=DomainEntitiesContainer";
        /// <summary>
        /// Every constructor passes this as the default container, so it must match the entity
        /// container in the model metadata for the set names below to resolve.
        /// </summary>
        public const string ContainerName = "DomainEntitiesContainer";
    
        #region Constructors
    
        public DomainEntitiesContainer()
            : base(ConnectionString, ContainerName)
        {
            // With lazy loading on, navigation properties of loaded entities are fetched when
            // first touched instead of staying empty.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Takes either a full entity connection string or another "name=" reference.
        /// </summary>
        public DomainEntitiesContainer(string connectionString)
            : base(connectionString, ContainerName)
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Uses an already built entity connection supplied by the caller.
        /// </summary>
        public DomainEntitiesContainer(EntityConnection connection)
            : base(connection, ContainerName)
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion
    	
    	#region ObjectSet Properties
    
    	public ObjectSet<global::Entities.Categories> Categories
    	{
    		// CreateObjectSet runs only while the field is null, and the string must equal the
    		// entity set name in the container.
    		get { return _categories  ?? (_categories = CreateObjectSet<global::Entities.Categories>("Categories")); }
    	}
    	private ObjectSet<global::Entities.Categories> _categories;
    
    	public ObjectSet<global::Entities.CustomerDemographics> CustomerDemographics
    	{
    		get { return _customerDemographics  ?? (_customerDemographics = CreateObjectSet<global::Entities.CustomerDemographics>("CustomerDemographics")); }
    	}
    	private ObjectSet<global::Entities.CustomerDemographics> _customerDemographics;
    
    	public ObjectSet<global::Entities.Customers> Customers
    	{
    		get { return _customers  ?? (_customers = CreateObjectSet<global::Entities.Customers>("Customers")); }
    	}
    	private ObjectSet<global::Entities.Customers> _customers;
    
    	public ObjectSet<global::Entities.Employees> Employees
    	{
    		get { return _employees  ?? (_employees = CreateObjectSet<global::Entities.Employees>("Employees")); }
    	}
    	private ObjectSet<global::Entities.Employees> _employees;
    
    	/// <summary>
    	/// The set name keeps its underscore to match the model.
    	/// </summary>
    	public ObjectSet<global::Entities.Order_Details> Order_Details
    	{
    		get { return _order_Details  ?? (_order_Details = CreateObjectSet<global::Entities.Order_Details>("Order_Details")); }
    	}
    	private ObjectSet<global::Entities.Order_Details> _order_Details;
    
    	public ObjectSet<global::Entities.Orders> Orders
    	{
    		get { return _orders  ?? (_orders = CreateObjectSet<global::Entities.Orders>("Orders")); }
    	}
    	private ObjectSet<global::Entities.Orders> _orders;
    
    	public ObjectSet<global::Entities.Products> Products
    	{
    		get { return _products  ?? (_products = CreateObjectSet<global::Entities.Products>("Products")); }
    	}
    	private ObjectSet<global::Entities.Products> _products;
    
    	public ObjectSet<global::Entities.Region> Region
    	{
    		get { return _region  ?? (_region = CreateObjectSet<global::Entities.Region>("Region")); }
    	}
    	private ObjectSet<global::Entities.Region> _region;
    
    	public ObjectSet<global::Entities.Shippers> Shippers
    	{
    		get { return _shippers  ?? (_shippers = CreateObjectSet<global::Entities.Shippers>("Shippers")); }
    	}
    	private ObjectSet<global::Entities.Shippers> _shippers;
    
    	public ObjectSet<global::Entities.Suppliers> Suppliers
    	{
    		get { return _suppliers  ?? (_suppliers = CreateObjectSet<global::Entities.Suppliers>("Suppliers")); }
    	}
    	private ObjectSet<global::Entities.Suppliers> _suppliers;
    
    	public ObjectSet<global::Entities.Territories> Territories
    	{
    		// Adding a set means repeating this property and field pattern with the model's set
    		// name.
    		get { return _territories  ?? (_territories = CreateObjectSet<global::Entities.Territories>("Territories")); }
    	}
    	private ObjectSet<global::Entities.Territories> _territories;

        #endregion
    }
}
