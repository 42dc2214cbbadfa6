public class MapManager
{
}
