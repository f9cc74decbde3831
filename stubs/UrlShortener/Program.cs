// Replacement for the URL shortener service (filled in with map sharing).
public static class Program
{
    public static int Main(string[] args) => 0;
}
