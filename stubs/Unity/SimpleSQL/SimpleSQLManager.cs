// Stand-in for the SimpleSQL plugin's SimpleSQLManager: hands each call on to sqlite-net over a file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		/// <summary>
		/// Name of the database file (without ".db") under Application.persistentDataPath; empty means
		/// the name of this object. When the file does not exist yet, it is created from the script
		/// Data/NAME.sql beside the game's assemblies.
		/// </summary>
		public string databaseFile;

		private SQLiteConnection connection;

		private SQLiteConnection Connection
		{
			get
			{
				if (connection == null)
				{
					Open();
				}
				return connection;
			}
		}

		private void Open()
		{
			string name = string.IsNullOrEmpty(databaseFile) ? gameObject.name : databaseFile;
			Directory.CreateDirectory(Application.persistentDataPath);
			string path = Path.Combine(Application.persistentDataPath, name + ".db");
			bool newFile = !File.Exists(path);
			connection = new SQLiteConnection(path);
			if (newFile)
			{
				string script = Path.Combine(AppContext.BaseDirectory, "Data", name + ".sql");
				if (!File.Exists(script))
				{
					Debug.LogError("SimpleSQLManager: no schema " + script);
					return;
				}
				string errmsg;
				if (SQLitePCL.raw.sqlite3_exec(connection.Handle, File.ReadAllText(script), out errmsg) != SQLitePCL.raw.SQLITE_OK)
				{
					connection.Close();
					connection = null;
					File.Delete(path);
					throw new InvalidOperationException("SimpleSQLManager: " + script + ": " + errmsg);
				}
			}
		}

		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			return Connection.Query<T>(query, args);
		}

		public int Execute(string query, params object[] args)
		{
			return Connection.Execute(query, args);
		}

		public void BeginTransaction()
		{
			Connection.BeginTransaction();
		}

		public void Commit()
		{
			Connection.Commit();
		}

		public void Rollback()
		{
			Connection.Rollback();
		}

		private void OnDestroy()
		{
			if (connection != null)
			{
				connection.Close();
				connection = null;
			}
		}
	}
}
