// The type of gameSystem.tkc_net_info, which nothing else uses.
public class global {
}
