// Stand-in, not the real thing: a small Entity Framework 6 provider for SQLite, since no served
// EF6 SQLite provider loads here. It hands commands on to Mono.Data.Sqlite (Mono's own SQLite
// ADO.NET provider), borrows the SQL Server 2008 manifest for type mapping, and writes SQL only for
// the command trees that this project's model produces.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.SqlServer;
using System.Linq;

namespace Stubs
{
	/// <summary>
	/// Builds Mono.Data.Sqlite commands for Entity Framework by writing SQL text from the command
	/// tree. Queries become nested SELECTs, and an insert with returned values is followed by a
	/// SELECT of the row matching last_insert_rowid().
	/// </summary>
	public class SqliteProviderServices : DbProviderServices
	{
		public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

		protected override string GetDbProviderManifestToken(DbConnection connection)
		{
			// Gives the same token for every connection.
			return "2008";
		}

		protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
		{
			return SqlProviderServices.Instance.GetProviderManifest("2008");
		}

		protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
		{
			var writer = new SqlWriter { Command = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateCommand() };
			foreach (var parameter in commandTree.Parameters)
			{
				writer.Parameter(parameter.Key, null);
			}
			writer.Command.CommandText = writer.Write(commandTree);
			return CreateCommandDefinition(writer.Command);
		}
	}

	// Each relational node becomes a nested SELECT; each constant becomes a parameter "__cN".
	class SqlWriter
	{
		static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
		{
			{ DbExpressionKind.Equals, "=" }, { DbExpressionKind.NotEquals, "<>" }, { DbExpressionKind.LessThan, "<" },
			{ DbExpressionKind.GreaterThan, ">" }, { DbExpressionKind.LessThanOrEquals, "<=" },
			{ DbExpressionKind.GreaterThanOrEquals, ">=" }, { DbExpressionKind.And, "AND" }, { DbExpressionKind.Or, "OR" },
		};

		public DbCommand Command;
		// Insert, update and delete name a column alone, without its variable.
		private bool _dml;

		public string Parameter(string name, object value)
		{
			var parameter = Command.CreateParameter();
			parameter.ParameterName = name;
			parameter.Value = value;
			Command.Parameters.Add(parameter);
			return "@" + name;
		}

		public string Write(DbCommandTree tree)
		{
			var query = tree as DbQueryCommandTree;
			if (query != null)
			{
				return Relation(query.Query);
			}
			_dml = true;
			var insert = tree as DbInsertCommandTree;
			var update = tree as DbUpdateCommandTree;
			var delete = tree as DbDeleteCommandTree;
			if (insert != null)
			{
				var table = Table(insert.Target.Expression);
				var sets = insert.SetClauses.Cast<DbSetClause>().ToList();
				var sql = "INSERT INTO " + table + (sets.Count == 0 ? " DEFAULT VALUES" : " (" + List(sets, s => Scalar(s.Property))
					+ ") VALUES (" + List(sets, s => Scalar(s.Value)) + ")");
				return insert.Returning == null ? sql
					: sql + "; SELECT " + Columns(insert.Returning) + " FROM " + table + " WHERE rowid = last_insert_rowid()";
			}
			if (update != null)
			{
				return "UPDATE " + Table(update.Target.Expression) + " SET "
					+ List(update.SetClauses.Cast<DbSetClause>(), s => Scalar(s.Property) + " = " + Scalar(s.Value))
					+ " WHERE " + Scalar(update.Predicate);
			}
			return "DELETE FROM " + Table(delete.Target.Expression) + " WHERE " + Scalar(delete.Predicate);
		}

		private string Relation(DbExpression e)
		{
			switch (e.ExpressionKind)
			{
				case DbExpressionKind.Scan:
					return "SELECT * FROM " + Table(e);
				case DbExpressionKind.Filter:
					var filter = (DbFilterExpression)e;
					return "SELECT * FROM " + From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
				case DbExpressionKind.Project:
					var project = (DbProjectExpression)e;
					return "SELECT " + Columns(project.Projection) + " FROM " + From(project.Input);
				case DbExpressionKind.Sort:
					var sort = (DbSortExpression)e;
					return "SELECT * FROM " + From(sort.Input) + " ORDER BY "
						+ List(sort.SortOrder, k => Scalar(k.Expression) + (k.Ascending ? "" : " DESC"));
				case DbExpressionKind.Limit:
					var limit = (DbLimitExpression)e;
					return "SELECT * FROM (" + Relation(limit.Argument) + ") LIMIT " + Scalar(limit.Limit);
				case DbExpressionKind.InnerJoin:
				case DbExpressionKind.LeftOuterJoin:
					// A join selects its columns as "Var.Column", so the node above can name them.
					var join = (DbJoinExpression)e;
					return "SELECT " + JoinColumns(join.Left) + ", " + JoinColumns(join.Right) + " FROM " + From(join.Left)
						+ (e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : " LEFT OUTER JOIN ")
						+ From(join.Right) + " ON " + Scalar(join.JoinCondition);
			}
			// Any other expression kind throws NotSupportedException, so only the shapes handled
			// here can be translated.
			throw new NotSupportedException(e.ExpressionKind.ToString());
		}

		private string Scalar(DbExpression e)
		{
			string op;
			switch (e.ExpressionKind)
			{
				case DbExpressionKind.Property:
					var path = new List<string>();
					for (; e is DbPropertyExpression; e = ((DbPropertyExpression)e).Instance)
					{
						path.Insert(0, ((DbPropertyExpression)e).Property.Name);
					}
					var column = Quote(string.Join(".", path));
					return _dml ? column : Quote(((DbVariableReferenceExpression)e).VariableName) + "." + column;
				case DbExpressionKind.Constant:
					return Parameter("__c" + Command.Parameters.Count, ((DbConstantExpression)e).Value);
				case DbExpressionKind.Null:
					return "NULL";
				case DbExpressionKind.ParameterReference:
					return "@" + ((DbParameterReferenceExpression)e).ParameterName;
				case DbExpressionKind.Not:
					return "(NOT " + Scalar(((DbNotExpression)e).Argument) + ")";
				case DbExpressionKind.IsNull:
					return "(" + Scalar(((DbIsNullExpression)e).Argument) + " IS NULL)";
			}
			if (!Operators.TryGetValue(e.ExpressionKind, out op))
			{
				throw new NotSupportedException(e.ExpressionKind.ToString());
			}
			var binary = (DbBinaryExpression)e;
			return "(" + Scalar(binary.Left) + " " + op + " " + Scalar(binary.Right) + ")";
		}

		private string Columns(DbExpression row)
		{
			var names = ((RowType)row.ResultType.EdmType).Properties;
			return List(((DbNewInstanceExpression)row).Arguments.Select((a, i) => Scalar(a) + " AS " + Quote(names[i].Name)), c => c);
		}

		private static string JoinColumns(DbExpressionBinding side)
		{
			return List(Names(side.VariableType.EdmType), c => Quote(side.VariableName) + "." + Quote(c) + " AS " + Quote(side.VariableName + "." + c));
		}

		private static IEnumerable<string> Names(EdmType type)
		{
			return ((StructuralType)type).Members.OfType<EdmProperty>().SelectMany(p => p.TypeUsage.EdmType is PrimitiveType
				? new[] { p.Name } : Names(p.TypeUsage.EdmType).Select(n => p.Name + "." + n));
		}

		private string From(DbExpressionBinding input)
		{
			return "(" + Relation(input.Expression) + ") AS " + Quote(input.VariableName);
		}

		private static string List<T>(IEnumerable<T> items, Func<T, string> write)
		{
			return string.Join(", ", items.Select(write));
		}

		private static string Table(DbExpression scan)
		{
			var set = ((DbScanExpression)scan).Target;
			return Quote(set.Table ?? set.Name);
		}

		private static string Quote(string name)
		{
			return "\"" + name + "\"";
		}
	}
}
