using System.Data;
using Microsoft.Data.SqlClient;
using System.Diagnostics;
using Xunit;

namespace Brametra.Tests;

/// <summary>All test classes share one running program: [Collection("brametra")].</summary>
[CollectionDefinition("brametra")]
public class BrametraCollection : ICollectionFixture<BrametraFixture>
{
}

/// <summary>
/// Starts the program as the README says (./start.sh --reset: a fresh database made from db/) and
/// stops it at the end. With BRAMETRA_NO_START=1 the tests use the instance that is already running.
/// </summary>
public class BrametraFixture : IDisposable
{
	public Uri BaseUrl { get; } = new Uri("http://127.0.0.1:8080/brametra/");
	public string AdminAccount => "admin";
	public string AdminPassword => "admin";
	/// <summary>The database the program uses (the SQL Server stand-in), as in src/web.config.</summary>
	public string ConnectionString => "Data Source=127.0.0.1,1433;Initial Catalog=brametra;User ID=sa;Password=brametra;Pooling=false;Encrypt=false";
	public string RepoRoot { get; }

	readonly bool started;

	public BrametraFixture()
	{
		RepoRoot = FindRepoRoot();
		if (Environment.GetEnvironmentVariable("BRAMETRA_NO_START") == "1")
			return;
		Run("--reset", TimeSpan.FromMinutes(30));
		started = true;
	}

	public void Dispose()
	{
		if (started)
			Run("--stop", TimeSpan.FromMinutes(2));
	}

	static string FindRepoRoot()
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (File.Exists(Path.Combine(dir.FullName, "start.sh")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
				return dir.FullName;
		throw new InvalidOperationException("start.sh not found above " + AppContext.BaseDirectory);
	}

	void Run(string flag, TimeSpan timeout)
	{
		var psi = new ProcessStartInfo("bash", "./start.sh " + flag)
		{
			WorkingDirectory = RepoRoot,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		using var p = Process.Start(psi);
		var stdout = p.StandardOutput.ReadToEndAsync();
		var stderr = p.StandardError.ReadToEndAsync();
		if (!p.WaitForExit((int)timeout.TotalMilliseconds))
		{
			p.Kill(true);
			throw new TimeoutException("./start.sh " + flag + " did not finish in " + timeout);
		}
		if (p.ExitCode != 0)
			throw new InvalidOperationException("./start.sh " + flag + " failed (" + p.ExitCode + "):\n" + stdout.Result + stderr.Result);
	}

	/// <summary>A new browser with no cookies (not logged in).</summary>
	public Browser NewBrowser() => new Browser(BaseUrl);

	/// <summary>A new browser logged in as the first account.</summary>
	public Browser Login() => Login(AdminAccount, AdminPassword);

	/// <summary>A new browser logged in with this account; fails the test if the login does not reach the main frameset.</summary>
	public Browser Login(string account, string password)
	{
		var b = NewBrowser();
		var page = b.Login(account, password);
		Assert.True(page.Url.AbsolutePath.EndsWith("/Default.aspx", StringComparison.OrdinalIgnoreCase),
			"login as " + account + " ended at " + page.Url + "\n" + page.Text);
		return b;
	}

	SqlCommand Command(SqlConnection c, string sql, (string Name, object Value)[] args)
	{
		var cmd = new SqlCommand(sql, c);
		foreach (var (name, value) in args)
			cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
		return cmd;
	}

	/// <summary>Runs a query against the program's database and returns its first result set.</summary>
	public DataTable Query(string sql, params (string Name, object Value)[] args)
	{
		using var c = new SqlConnection(ConnectionString);
		c.Open();
		using var cmd = Command(c, sql, args);
		var table = new DataTable();
		using (var r = cmd.ExecuteReader())
			table.Load(r);
		return table;
	}

	public T Scalar<T>(string sql, params (string Name, object Value)[] args)
	{
		using var c = new SqlConnection(ConnectionString);
		c.Open();
		using var cmd = Command(c, sql, args);
		var v = cmd.ExecuteScalar();
		if (v == null || v == DBNull.Value)
			return default;
		if (v is T t)
			return t;
		return (T)Convert.ChangeType(v, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
	}

	public int Execute(string sql, params (string Name, object Value)[] args)
	{
		using var c = new SqlConnection(ConnectionString);
		c.Open();
		using var cmd = Command(c, sql, args);
		return cmd.ExecuteNonQuery();
	}
}
