// Stand-in for Couchbase Lite's query builder (Couchbase.Lite.Query): SELECT all properties or
// chosen expressions FROM one database WHERE an expression holds, evaluated over its documents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Couchbase.Lite.Query
{
	public interface ISelectResult
	{
	}

	public interface IDataSource
	{
	}

	public interface IExpression
	{
		IExpression EqualTo(IExpression expression);
	}

	public interface IQuery
	{
		IResultSet Execute();
	}

	public interface ISelect
	{
		IFrom From(IDataSource dataSource);
	}

	public interface IFrom : IQuery
	{
		IWhere Where(IExpression expression);
	}

	public interface IWhere : IQuery
	{
	}

	public interface IResultSet : IEnumerable<Result>
	{
		List<Result> AllResults();
	}

	public static class QueryBuilder
	{
		public static ISelect Select(params ISelectResult[] results) => new BuiltQuery(results.Cast<SelectResult.Column>().ToList());
	}

	public static class SelectResult
	{
		/// <summary>All properties of the document, under the database's name.</summary>
		public static ISelectResult All() => new Column(null);

		public static ISelectResult Expression(IExpression expression) => new Column((ExpressionBase)expression);

		internal sealed class Column : ISelectResult
		{
			public Column(ExpressionBase expression)
			{
				Expression = expression;
			}

			public ExpressionBase Expression { get; }
		}
	}

	public static class DataSource
	{
		public static IDataSource Database(Database database) => new DatabaseSource(database);

		internal sealed class DatabaseSource : IDataSource
		{
			public DatabaseSource(Database database)
			{
				Database = database;
			}

			public Database Database { get; }
		}
	}

	public static class Expression
	{
		/// <summary>
		/// Looks up only a top-level key, so a dotted key path is read as one name; Couchbase Lite
		/// follows the path and names the column after its last part.
		/// </summary>
		public static IExpression Property(string property) => new ExpressionBase(property, (id, body) => Store.ToValue(body[property]));

		public static IExpression String(string value) => new ExpressionBase(null, (id, body) => value);
	}

	public static class Meta
	{
		/// <summary>The document's id, selected under the name "id".</summary>
		public static IExpression ID { get; } = new ExpressionBase("id", (id, body) => id);
	}

	internal class ExpressionBase : IExpression
	{
		readonly Func<string, JObject, object> _evaluate;

		public ExpressionBase(string name, Func<string, JObject, object> evaluate)
		{
			Name = name;
			_evaluate = evaluate;
		}

		public string Name { get; }

		public object Evaluate(string id, JObject body) => _evaluate(id, body);

		public IExpression EqualTo(IExpression expression)
		{
			var other = (ExpressionBase)expression;
			return new ExpressionBase(null, (id, body) => Equals(Evaluate(id, body), other.Evaluate(id, body)));
		}
	}

	internal sealed class BuiltQuery : ISelect, IFrom, IWhere
	{
		readonly List<SelectResult.Column> _columns;
		Database _database;
		ExpressionBase _where;

		public BuiltQuery(List<SelectResult.Column> columns)
		{
			_columns = columns;
		}

		public IFrom From(IDataSource dataSource)
		{
			_database = ((DataSource.DatabaseSource)dataSource).Database;
			return this;
		}

		public IWhere Where(IExpression expression)
		{
			_where = (ExpressionBase)expression;
			return this;
		}

		public IResultSet Execute()
		{
			var store = _database.Store;
			lock (store)
			{
				// Every unnamed column is named $1 in this stub; Couchbase Lite numbers them $1,
				// $2 and so on by position.
				var rows = store.Live()
					.Where(d => _where == null || Equals(_where.Evaluate(d.Key, d.Value.Body), true))
					.Select(d => new Result(_columns.ToDictionary(
						c => c.Expression == null ? _database.Name : c.Expression.Name ?? "$1",
						c => c.Expression == null ? Store.ToValue(d.Value.Body) : c.Expression.Evaluate(d.Key, d.Value.Body))))
					.ToList();
				return new ResultSet(rows);
			}
		}
	}

	internal sealed class ResultSet : IResultSet
	{
		readonly List<Result> _results;

		public ResultSet(List<Result> results)
		{
			_results = results;
		}

		/// <summary>
		/// The rows can be read any number of times in this stub; a Couchbase Lite result set gives
		/// its rows only once.
		/// </summary>
		public List<Result> AllResults() => _results.ToList();

		public IEnumerator<Result> GetEnumerator() => _results.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>One row of a query: its columns by name.</summary>
	public sealed class Result
	{
		readonly Dictionary<string, object> _columns;

		internal Result(Dictionary<string, object> columns)
		{
			_columns = columns;
		}

		public int Count => _columns.Count;

		public ICollection<string> Keys => _columns.Keys;

		public string GetString(string key) => _columns.TryGetValue(key, out var value) ? value as string : null;

		public Dictionary<string, object> ToDictionary() => new Dictionary<string, object>(_columns);
	}
}
