// Stand-in for the mechanic's path steering: a SteerForPathSimplified under its own name.
public class SteerForPathSimplifiedMechanic : SteerForPathSimplified
{
}
