-- The device id kept apart from the save (ORMAccessDeviceId), created in a new data folder.
CREATE TABLE tbl_device_id (id INTEGER PRIMARY KEY, device_id TEXT);
