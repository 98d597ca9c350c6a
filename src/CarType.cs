/// <summary>
/// Cars in the order of ProfileManager's checks; the value indexes ProfileManager.cars.
/// </summary>
public enum CarType { CAR_FERRARI, CAR_CHEVROLET, CAR_GTR, CAR_FAIRLADY, CAR_EVO, CAR_LEXUS, CAR_MARK2, CAR_RX8, CAR_CIVIC, CAR_FIT, CAR_SWIFT }
